/*
 * Shared service contract for the time-lapse capture UI, which has one Show method.
 */
namespace Mars.inPhoto.Core.Tlc
{
	[ServiceMeta(Shared = true)]
	public interface ITimeLapseCaptureUI : IService
	{
		void Show();
	}
}
