/*
 * Shared timer service with a Start call, an Enabled flag and an integer Seconds setting.
 */
namespace Mars.inPhoto.Core.Services
{
	[ServiceMeta(Shared = true)]
	public interface ITimerService : IService
	{
		void Start();
		bool Enabled { get; set; }		
		int Seconds { get; set; }
	}
}
