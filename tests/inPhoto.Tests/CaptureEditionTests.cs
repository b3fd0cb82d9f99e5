/*
 * Runs image-processing and capture helpers on small synthetic pictures. These include background
 * correction through BackgroundCorrectionProcessor, saving of its options form, framing an object
 * with ObjectImageProcessing, and time-lapse capture driving a stub capture handler. Picture draws
 * the input and Correct runs the processor on it, returning the Preview that the processor leaves
 * in the context.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Reactive;
using System.Windows.Forms;
using BackgroundCorrection;
using Emgu.CV;
using Emgu.CV.Structure;
using ImageProcessorModule;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.Processors;
using Mars.inPhoto.Core.Tlc;
using Mars.inPhoto.Core.UI;
using Xunit;

namespace inPhoto.Tests
{
  public class CaptureEditionTests
  {
    /// <summary>
    /// The 30 by 20 rectangle spans x 40 to 69 and y 30 to 49, so (5,5) samples background and
    /// (50,40) the object.
    /// </summary>
    static Bitmap Picture(Color background, Color thing)
    {
      var bitmap = new Bitmap(120, 90, PixelFormat.Format24bppRgb);
      using (var g = Graphics.FromImage(bitmap))
      {
        g.Clear(background);
        using (var brush = new SolidBrush(thing))
          g.FillRectangle(brush, 40, 30, 30, 20);
      }
      return bitmap;
    }

    static Bitmap Correct(Bitmap picture, BackgroundCorrectionMode mode, string preset = null)
    {
      var processor = new BackgroundCorrectionProcessor { CorrectionMode = mode, CorrectionPreset = CorrectionPreset.FindByName(preset) };
      var context = new ProcessorContext { Preview = picture };
      // The processor reads context.Preview and leaves its result there, which is why Correct
      // returns that property.
      processor.Process(context);
      return context.Preview;
    }

    [Fact]
    public void NormalizationMakesTheBrightestBackgroundWhite()
    {
      // The assertions expect each channel scaled by 255 over the background's value: 80·255/200,
      // 68·255/170 and 40·255/100 all come to 102, while the background becomes 255 in every
      // channel.
      var result = Correct(Picture(Color.FromArgb(200, 170, 100), Color.FromArgb(80, 68, 40)), BackgroundCorrectionMode.Normalization);

      Assert.Equal(Color.FromArgb(255, 255, 255), result.GetPixel(5, 5));
      Assert.Equal(Color.FromArgb(102, 102, 102), result.GetPixel(50, 40));
    }

    [Fact]
    public void WhiteBalanceMultipliesByThePresetGains()
    {
      var preset = CorrectionPreset.FindByName("Tungsten");
      var result = Correct(Picture(Color.FromArgb(200, 100, 100), Color.FromArgb(100, 100, 200)), BackgroundCorrectionMode.WhiteBalance, preset.Name);

      // The expected background is each channel times the matching preset gain, rounded to the
      // nearest integer.
      Assert.Equal(Color.FromArgb((int)Math.Round(200 * preset.Red), (int)Math.Round(100 * preset.Green), (int)Math.Round(100 * preset.Blue)), result.GetPixel(5, 5));
      // The object's blue, 200 before correction, is expected to end at 255, the top of the byte
      // range.
      Assert.Equal(255, result.GetPixel(50, 40).B);
    }

    [Fact]
    public void OptionsFormAppliesAndKeepsItsChoices()
    {
      // A fresh settings instance is passed to the form; the second instance below reads back what
      // was saved.
      var settings = new BackgroundCorrection.Properties.Settings();
      var applied = 0;
      using (var form = new BackgroundCorrectionOptionsForm(settings))
      {
        form.SettingsChanged += () => applied++;
        form.Show();
        // Finds a control by name at any depth; the cast through object lets the same helper
        // return any control type.
        T Find<T>(string name) => (T)(object)form.Controls.Find(name, true).Single();
        Find<CheckBox>("chkProcessingEnabled").Checked = true;
        Find<RadioButton>("rbWhitebalance").Checked = true;
        Find<ComboBox>("cmbPreset").SelectedItem = CorrectionPreset.FindByName("Shade");
        // Apply is clicked once, so SettingsChanged is expected exactly once.
        Find<Button>("btnApply").PerformClick();
      }

      var saved = new BackgroundCorrection.Properties.Settings(); // as after a restart
      Assert.Equal(1, applied);
      Assert.True(saved.Enabled);
      Assert.Equal((int)BackgroundCorrectionMode.WhiteBalance, saved.Mode);
      Assert.Equal("Shade", saved.Preset);
    }

    [Fact]
    public void ObjectProcessingFramesTheObjectOnAPlainBackground()
    {
      using (var picture = Picture(Color.White, Color.DarkBlue))
      {
        var found = new ObjectImageProcessing().GetObjectRectangle(new Image<Bgr, byte>(picture));

        // The found frame must hold the rectangle one pixel inside the drawn one and stay under 40
        // pixels wide, so background is not swept in.
        Assert.True(found.Contains(new Rectangle(41, 31, 28, 18)) && found.Width < 40, found.ToString());
      }
    }

    /// <summary>
    /// Counts CaptureToFile calls; the other members return null, false or nothing.
    /// </summary>
    class CaptureCounter : ICaptureCommandsHandler
    {
      public int Captures;
      public IObservable<bool> IsCapturing => null;
      public IObservable<Unit> CaptureCompleted => null;
      public void CaptureToFile() => Captures++;
      public bool IsCaptureToFileEnabled => true;
      public void CaptureToTwain() { }
      public bool IsCaptureToTwainEnabled => false;
      public void CaptureToClipboard() { }
    }

    /// <summary>
    /// Busy-loops on Application.DoEvents so Windows Forms timers can fire on the test thread for
    /// the given time.
    /// </summary>
    static void Pump(int milliseconds)
    {
      var watch = Stopwatch.StartNew();
      while (watch.ElapsedMilliseconds < milliseconds)
        Application.DoEvents();
    }

    [Fact]
    public void TimeLapseCapturesAtTheIntervalUntilStoppedOrClosed()
    {
      var handler = new CaptureCounter();
      var ui = new TimeLapseCaptureUI(new Lazy<ICaptureCommandsHandler>(() => handler), null);
      ui.Show();
      // The form the time-lapse UI opened is taken to be the last open form.
      var form = Application.OpenForms.Cast<Form>().Last();
      Button Button(string text) => form.Controls.OfType<Button>().Single(b => b.Text == text);
      // With the interval at 1, the test expects two captures over 1500 ms of pumping and none
      // more over 1200 ms after Stop.
      form.Controls.OfType<NumericUpDown>().Single().Value = 1;

      Button("Start").PerformClick();
      Pump(1500);
      Assert.Equal(2, handler.Captures);
      Button("Stop").PerformClick();
      Pump(1200);
      Assert.Equal(2, handler.Captures);

      // Starting again and then closing the form is expected to give exactly one more capture, and
      // no further captures after the close.
      Button("Start").PerformClick();
      form.Close();
      Pump(1200);
      Assert.Equal(3, handler.Captures);
      // The interval chosen on the form is expected to be saved to settings.
      Assert.Equal(1, Mars.inPhoto.Core.Properties.Settings.Default.TlcInterval);
    }
  }
}
