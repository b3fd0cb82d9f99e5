/*
 * Exit codes where None is zero and each failure, from an unknown error to service start problems,
 * is negative.
 */
using System.ServiceProcess;

namespace Mars.inPhoto.Core.Protection
{
	public enum ExitCode
	{
		TimeoutStartingService = -3,
		CouldNotStartService = -2,
		UnknownError = -1,
		None = 0
	}
}
