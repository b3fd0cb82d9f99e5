/*
 * Help service that shows help content, sends an error report, or builds an ErrorReport.
 */
using Mars.Common.Tools;

namespace Mars.inPhoto.Core.Services
{
	public interface IHelpService : IService
	{
		void ShowHelpContent();
		void SendErrorReport();
		ErrorReport CreateErrorReport();
	}
}
