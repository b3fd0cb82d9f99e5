/*
 * Forwards update checks to the shared Updater, passing the checkDate flag through unchanged.
 */
using Mars.Common.Updates;
namespace Mars.inPhoto.Core.Services
{
    public class UpdaterService : IUpdaterService, IService
    {
        public void CheckUpdate(bool checkDate)
        {
            Updater.CheckUpdate(checkDate);
        }
    }
}
