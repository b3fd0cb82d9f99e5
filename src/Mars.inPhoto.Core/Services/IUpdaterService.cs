/*
 * Service with one update check, whose bool argument is named checkDate.
 */
namespace Mars.inPhoto.Core.Services
{
	public interface IUpdaterService : IService
	{
		void CheckUpdate(bool checkDate);
	}
}
