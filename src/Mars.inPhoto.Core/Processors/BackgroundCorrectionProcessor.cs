/*
 * Corrects per-channel color gain of the preview bitmap in place. In normalization mode, each
 * color channel is scaled so its brightest value reaches 255. In white-balance mode, the selected
 * preset's fixed gains are used. Processing and DoSynchronized share the base lock, so
 * CorrectionMode and CorrectionPreset can be changed between frames rather than during one.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using BackgroundCorrection;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core.Processors
{
  public class BackgroundCorrectionProcessor : ProcessorBase
  {
    public BackgroundCorrectionMode CorrectionMode
    {
      get;
      set;
    }
    
    public CorrectionPreset CorrectionPreset
    {
      get;
      set;
    }

    public BackgroundCorrectionProcessor()
    {
      // Runs for both preview and capture frames.
      Mode = ProcessorMode.Preview | ProcessorMode.Capturing;
    }

    public override void Process(ProcessorContext context)
    {
      lock (SyncRoot)
        CorrectBackground(context);
    }

    public void DoSynchronized(Action action)
    {
      lock (SyncRoot)
        action();
    }
    
    void CorrectBackground(ProcessorContext context)
    {
      var bitmap = context.Preview;
      var data = bitmap.LockBits(new Rectangle(Point.Empty, bitmap.Size), ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
      // Stride times height covers every row of the locked buffer.
      var bytes = new byte[data.Stride * data.Height];
      Marshal.Copy(data.Scan0, bytes, 0, bytes.Length);
      var max = new int[4];
      for (int i = 0; i < bytes.Length; i++)
        max[i % 4] = Math.Max(max[i % 4], bytes[i]);
      // Channels in memory: blue, green, red, alpha.
      double[] gains = CorrectionMode == BackgroundCorrectionMode.WhiteBalance
        ? new[] { CorrectionPreset.Blue, CorrectionPreset.Green, CorrectionPreset.Red }
        : max.Take(3).Select(m => 255.0 / Math.Max(1, m)).ToArray();
      for (int i = 0; i < bytes.Length; i++)
        if (i % 4 < 3)
          bytes[i] = (byte)Math.Min(255, bytes[i] * gains[i % 4] + 0.5);
      // The changed bytes must be copied back before UnlockBits, or the bitmap keeps its old
      // pixels.
      Marshal.Copy(bytes, 0, data.Scan0, bytes.Length);
      bitmap.UnlockBits(data);
    }
  }
}
