using Mars.inPhoto.Core.Services;

namespace Mars.inPhoto.Core.UI
{
	/// <summary>
	/// Shows the status in the main window's status strip.
	/// </summary>
	public class StatusService : IStatusService
	{
		private readonly IMainForm mainForm;

		public StatusService(IMainForm mainForm)
		{
			this.mainForm = mainForm;
		}

		/// <summary>
		/// Passes the text unchanged to the main form's status strip.
		/// </summary>
		public void Update(string status)
		{
			this.mainForm.UpdateStatus(status);
		}
	}
}
