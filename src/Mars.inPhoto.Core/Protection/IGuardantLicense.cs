/*
 * A single query that returns whether a license is obtained for the byte argument ProgId.
 */
namespace Mars.inPhoto.Core.Protection
{
	public interface IGuardantLicense
	{
		bool GetLicense(byte ProgId);
	}
}
