/*
 * Lists the two ways background correction can work: normalization or white balance.
 */
namespace BackgroundCorrection
{
  public enum BackgroundCorrectionMode
  {
    Normalization,
    WhiteBalance
  }
}
