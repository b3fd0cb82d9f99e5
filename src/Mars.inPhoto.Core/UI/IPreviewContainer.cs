/*
 * Exposes two read-only sizes: the preview frame size and the live view size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.UI
{
	public interface IPreviewContainer
	{
		Size PreviewFrameSize { get; }
		Size LiveViewSize { get; }
	}
}
