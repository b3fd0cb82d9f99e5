/*
 * Extends the capture commands with toggling camera settings and UpdateAeAf, which has its own
 * enabled flag.
 */
namespace Mars.inPhoto.Core.UI
{
	public interface IUICommandsHandler : ICaptureCommandsHandler
	{
		void ToggleCameraSettings();
		void UpdateAeAf();
		bool IsUpdateAeAfEnabled { get; }
	}			
}
