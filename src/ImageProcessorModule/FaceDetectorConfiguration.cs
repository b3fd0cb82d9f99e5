namespace ImageProcessorModule
{
  /// <summary>
  /// Parameters of the face detector.
  /// </summary>
  internal class FaceDetectorConfiguration
  {
    /// <summary>
    /// The cascade file; null: FaceDetectData.xml beside the program.
    /// </summary>
    public string XmlFilePath { get; }

    /// <summary>
    /// The smallest face as a fraction of the picture's smaller side.
    /// </summary>
    public double MinSize { get; } = 0.1;

    /// <summary>
    /// Each detection pass enlarges the search window by 10%.
    /// </summary>
    public double ScaleFactor { get; } = 1.1;

    /// <summary>
    /// A face is kept only when at least 3 overlapping detections agree.
    /// </summary>
    public int MinNeighbors { get; } = 3;
  }
}
