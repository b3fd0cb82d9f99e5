/*
 * Holds a fixed list of named light sources, each with red, green and blue gains, and looks one up
 * by its exact name. The list is the only source of instances.
 */
using System.Collections.Generic;
using System.Linq;

namespace BackgroundCorrection
{
  /// <summary>
  /// White balance gains of a light source.
  /// </summary>
  public class CorrectionPreset
  {
    public static readonly IEnumerable<CorrectionPreset> Presets = new[]
    {
      new CorrectionPreset("Daylight", 1.0, 1.0, 1.0),
      new CorrectionPreset("Cloudy", 1.1, 1.0, 0.9),
      new CorrectionPreset("Shade", 1.2, 1.0, 0.8),
      new CorrectionPreset("Tungsten", 0.7, 1.0, 1.5),
      new CorrectionPreset("Fluorescent", 1.05, 0.9, 1.15)
    };

    /// <summary>
    /// The constructor is private, so the entries in Presets are the only presets that can exist.
    /// </summary>
    CorrectionPreset(string name, double red, double green, double blue)
    {
      Name = name;
      Red = red;
      Green = green;
      Blue = blue;
    }

    public string Name { get; }

    public double Red { get; }

    public double Green { get; }

    public double Blue { get; }

    public static CorrectionPreset FindByName(string name)
    {
      // Matching is ordinal and case-sensitive, so a stored name such as the Daylight default must
      // match exactly. An unknown name or null gives null.
      return Presets.FirstOrDefault(p => p.Name == name);
    }

    public override string ToString()
    {
      return Name;
    }
  }
}
