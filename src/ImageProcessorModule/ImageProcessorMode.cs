namespace ImageProcessorModule
{
  /// <summary>
  /// When the processing window is shown on capture.
  /// </summary>
  public enum ImageProcessorMode
  {
    /// <summary>
    /// Member order fixes the values: Always is 0, Never is 1, Necessary is 2.
    /// </summary>
    Always,
    Never,
    /// <summary>
    /// When no object was found or the crop frame does not fit the picture.
    /// </summary>
    Necessary = 2
  }
}
