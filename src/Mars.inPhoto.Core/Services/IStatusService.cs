/*
 * Shared service that takes a status string through its single Update method.
 */
namespace Mars.inPhoto.Core.Services
{
	[ServiceMeta(Shared = true)]
	public interface IStatusService : IService
	{
		void Update(string status);
	}
}
