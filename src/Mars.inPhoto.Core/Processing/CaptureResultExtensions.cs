/*
 * Adds a check that a CaptureResult equals CaptureResult.Success.
 */
namespace Mars.inPhoto.Core.Processing
{
    public static class CaptureResultExtensions
    {
        public static bool IsSuccessful(this CaptureResult result)
        {
            return result == CaptureResult.Success;
        }
    }
}
