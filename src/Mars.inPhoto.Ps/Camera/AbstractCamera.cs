namespace Mars.inPhoto.Ps.Camera
{
    using System;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Threading;
    using Mars.Common.Tools;

    /// <summary>
    /// The connected camera.
    /// </summary>
    public abstract class AbstractCamera : IDisposable
    {
        /// <summary>
        /// Guards the disposed flag, so a release on several threads at once still runs Release
        /// once.
        /// </summary>
        private readonly object sync = new object();

        // the thread that connected the camera hears of its release, as with the SDK's own events
        private readonly SynchronizationContext context = SynchronizationContext.Current;
        private bool disposed;

        protected AbstractCamera(string id)
        {
            this.ID = id;
        }

        /// <summary>
        /// Raised once the camera is released, with the error that ended it (None when it was let go).
        /// </summary>
        public event EventHandler<EventArgs<CameraError>> Disposed;

        public string ID { get; }

        public ParametersData ParametersData { get; } = new ParametersData();

        public abstract Size LiveViewSize { get; }

        public abstract int BatteryLevel { get; }

        /// <summary>
        /// Gets the next live view frame, null once the camera failed.
        /// </summary>
        public abstract Bitmap GetLiveViewFrame();

        /// <summary>
        /// Takes a picture, null once the camera failed.
        /// </summary>
        public abstract Bitmap Capture(out PropertyItem[] propertyItems);

        public abstract void UpdateAeAf();

        /// <summary>
        /// Sets a parameter to the camera value that the text shown for it stands for.
        /// </summary>
        public void SetParam(ParametersData.ParametersId id, string value)
        {
            // An unknown text throws ArgumentException before the camera is touched.
            this.SetParam(id, this.ParametersData.ToCamera(id, value));
        }

        /// <summary>
        /// Sets a parameter to a camera value (the position for the zoom) and reads it back.
        /// </summary>
        public abstract void SetParam(ParametersData.ParametersId id, int value);

        public void Dispose()
        {
            this.Dispose(CameraError.None);
        }

        /// <summary>
        /// The first call wins. Later calls return without releasing or raising, whatever their
        /// error.
        /// </summary>
        protected void Dispose(CameraError error)
        {
            lock (this.sync)
            {
                if (this.disposed)
                {
                    return;
                }

                this.disposed = true;
            }

            // Runs outside the lock, so a slow release does not block other callers, who already
            // return.
            this.Release();

            Action raise = () => this.Disposed?.Invoke(this, new EventArgs<CameraError>(error));
            if (this.context == null)
            {
                // No context was captured, so handlers run on the releasing thread.
                raise();
            }
            else
            {
                // Send waits until the handlers have run.
                this.context.Send(_ => raise(), null);
            }
        }

        /// <summary>
        /// Called once, by the first Dispose.
        /// </summary>
        protected abstract void Release();
    }
}
