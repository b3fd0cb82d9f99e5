/*
 * Exposes four ToolStripItem slots for the shot size, preview size, preview scale and battery
 * level status.
 */
using System.Windows.Forms;

namespace Mars.inPhoto.Core.UI.InfoBar
{
	public interface IInfoBarControls
	{
		ToolStripItem ShotSizeStatus { get; }
		ToolStripItem PreviewSizeStatus { get; }
		ToolStripItem PreviewScaleStatus { get; }
		ToolStripItem BatteryLevelStatus { get; }
	}
}
