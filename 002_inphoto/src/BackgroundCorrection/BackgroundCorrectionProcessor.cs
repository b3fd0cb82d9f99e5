using System;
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
    }
  }
}
