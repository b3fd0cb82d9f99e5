// Stand-in for the Guardant dongle (a device): no dongle is attached, so it always refuses the licence.
namespace Mars.inPhoto.Core.Protection
{
	public class GuardantLicense : IGuardantLicense
	{
		public bool GetLicense(byte ProgId)
		{
			return false;
		}
	}
}
