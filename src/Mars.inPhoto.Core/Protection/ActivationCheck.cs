using Mars.Common.Logging;

namespace Mars.inPhoto.Core.Protection
{
	/// <summary>
	/// Asks the Guardant dongle for the program's licence; without one the program runs in demo mode.
	/// </summary>
	public static class ActivationCheck
	{
		public static string SerialNumber { get; private set; } = string.Empty;

		/// <summary>
		/// Checks the licence; returns whether the program may run.
		/// </summary>
		public static bool Handle(string commandLine)
		{
			// A missing licence only switches on demo mode; Handle returns true in either case.
			IGuardantLicense license = new GuardantLicense();
			// ProtectionStatus.AppCode is read here, so it must be set before Handle runs.
			ProtectionStatus.DemoMode = !license.GetLicense(ProtectionStatus.AppCode);
			Log.InfoFormat("Licence check: {0}", ProtectionStatus.DemoMode ? "no licence, demo mode" : "licensed");
			return true;
		}
	}
}
