/*
 * Writes the camera frame size, the live view size and their scale into three status strip labels
 * each time Update is called. All three are blanked when no camera is connected or the frame size
 * is empty.
 */
using System;
using System.Drawing;
using Mars.Common.Tools;

namespace Mars.inPhoto.Core.UI.InfoBar
{
	/// <summary>
	/// Shows the camera frame size, the live view size and its scale in the status strip.
	/// </summary>
	[ServiceMeta(RegisterSelf = true)]
	public class CommonInfoUpdater : IService
	{
		private readonly IInfoBarControls controls;
		private readonly IApplicationController controller;
		/// <summary>
		/// Lazy, so the preview container is resolved only at the first Update.
		/// </summary>
		private readonly Lazy<IPreviewContainer> previewContainer;

		public CommonInfoUpdater(IInfoBarControls controls, IApplicationController controller, Lazy<IPreviewContainer> previewContainer)
		{
			this.controls = controls;
			this.controller = controller;
			this.previewContainer = previewContainer;
		}

		public void Update()
		{
			Size frame = this.controller.PreviewFrameSize;
			Size liveView = this.previewContainer.Value.LiveViewSize;
			bool known = this.controller.IsCameraConnected && !frame.IsEmpty;

			this.controls.ShotSizeStatus.Text = known ? string.Format("{0} x {1}", frame.Width, frame.Height) : string.Empty;
			this.controls.PreviewSizeStatus.Text = known ? string.Format("{0} x {1}", liveView.Width, liveView.Height) : string.Empty;
			// The CalcScale result is multiplied by 100 and shown with no decimals; for example,
			// 0.5 shows as "50%".
			this.controls.PreviewScaleStatus.Text = known ? string.Format("{0:0}%", ResizingUtils.CalcScale(frame, liveView) * 100) : string.Empty;
		}
	}
}
