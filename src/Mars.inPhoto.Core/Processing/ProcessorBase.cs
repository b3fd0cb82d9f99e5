/*
 * Base for processors that act on a ProcessorContext. Mode and IsEnabled are read and written
 * under one lock, which subclasses reach through SyncRoot, so processing can hold the same lock
 * and never see these values change mid-run.
 */
namespace Mars.inPhoto.Core.Processing
{
  public abstract class ProcessorBase
  {
    readonly object syncRoot = new object();
    bool isEnabled = true;
    /// <summary>
    /// Defaults to Preview only, and subclasses may widen it.
    /// </summary>
    ProcessorMode mode = ProcessorMode.Preview;

    public abstract void Process(ProcessorContext context);

    protected object SyncRoot
    {
      get { return syncRoot; }
    }

    public ProcessorMode Mode
    {
      get
      {
        lock (syncRoot)
          return mode;
      }
      set
      {
        lock (syncRoot)
          mode = value;
      }
    }

    public virtual bool IsEnabled
    {
      get
      {
        lock (syncRoot)
          return isEnabled;
      }
      set
      {
        lock (syncRoot)
          isEnabled = value;
      }
    }

    /// <summary>
    /// Hook that does nothing unless a subclass overrides it.
    /// </summary>
    internal virtual void CameraPlayingStarted()
    {
    }
  }
}
