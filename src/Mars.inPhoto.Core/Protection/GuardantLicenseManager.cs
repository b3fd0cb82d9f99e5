/*
 * Internal enum of activation-data check outcomes: None, Ok, and four results for invalid fields.
 */
namespace Mars.inPhoto.Core.Protection
{
	enum CheckActivationDataResult
	{
		None,
		Ok,
		InvalidSerialNumber,
		InvalidActivationCode,
		InvalidAuthenticationCode,
		InvalidHardwareId
	}
}
