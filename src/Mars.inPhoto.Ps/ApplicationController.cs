namespace Mars.inPhoto.Ps
{
    using System;
    using System.Drawing.Imaging;
    using System.Linq;
    using System.Reactive;
    using System.Reactive.Subjects;
    using System.Threading;
    using Camera;
    using Common.Exceptions;
    using Common.Logging;
    using Common.Tools;
    using Core;
    using Core.Processing;
    using Core.UI;
    using Gui;
    using Settings = Gui.Properties.Settings;

    /// <summary>
    /// Joins the connected PowerShot camera to the live view, the captures and the camera error handling.
    /// </summary>
    public class ApplicationController : ApplicationControllerBase
    {
        /// <summary>
        /// Milliseconds used both as the pause timeout and as the sleep after each frame, so live
        /// view runs at about 15 frames a second at most (1000 / 66).
        /// </summary>
        private const int FrameInterval = 66;

        private readonly Func<ICameraErrorHandler> createErrorHandler;
        private readonly Lazy<IPreviewContainer> previewContainer;
        /// <summary>
        /// Starts set, so live view runs as soon as a camera connects, until Pause.
        /// </summary>
        private readonly ManualResetEventSlim playing = new ManualResetEventSlim(true);
        /// <summary>
        /// Holds the last notice, so a subscriber that arrives after a connection still hears of
        /// it.
        /// </summary>
        private readonly ReplaySubject<Unit> cameraPropertyChanged = new ReplaySubject<Unit>(1);

        private AbstractCamera camera;
        private bool applyingParameters;

        public ApplicationController(Worker worker, Func<ICameraErrorHandler> createErrorHandler, Lazy<IPreviewContainer> previewContainer)
        {
            this.worker = worker;
            this.createErrorHandler = createErrorHandler;
            this.previewContainer = previewContainer;

            // ApplyParameters does nothing while no camera is connected.
            CoreModuleAppSettings.ProfileChanged += (s, e) => this.ApplyParameters();
        }

        public AbstractCamera Camera
        {
            get { return this.camera; }
        }

        /// <summary>
        /// Gets an observable telling that the camera was connected or one of its parameters changed.
        /// </summary>
        public IObservable<Unit> CameraPropertyChanged
        {
            get { return this.cameraPropertyChanged; }
        }

        public int BatteryLevel
        {
            get { return this.camera?.BatteryLevel ?? 0; }
        }

        public override string CurrentCameraID
        {
            get { return this.camera?.ID; }
        }

        public override bool IsCameraConnected
        {
            get { return this.camera != null; }
        }

        public override void ConnectCamera(ICameraInfo cameraInfo)
        {
            // Release nulls the field before disposing, so the old camera's Disposed (error None)
            // is ignored and its live view thread ends.
            this.Release();
            Core.Properties.Settings.Default.CameraName = cameraInfo.ID;

            AbstractCamera connected;
            try
            {
                connected = new PowerShotCamera(cameraInfo.ID);
            }
            catch (MarsException ex)
            {
                Log.Error(ex.Message);
                // With no camera to ask, manual exposure is reported unsupported.
                this.HandleError(CameraError.FatalError, () => false);
                return;
            }

            // Subscribed before the camera is published, so a failure while applying the saved
            // parameters is already handled.
            connected.Disposed += this.CameraDisposed;
            this.camera = connected;
            this.ApplyParameters();
            // Attached after applying, so replaying the saved values does not re-save them one by
            // one; ApplyParameters sends its own single notice.
            connected.ParametersData.PropertyChangedByCamera += (s, e) => this.ParametersChanged();

            this.PreviewFrameSize = connected.LiveViewSize;
            this.OnCameraConnected(cameraInfo.Name);
            // Background thread, so it never keeps the process alive; it ends once this camera is
            // released or replaced.
            new Thread(() => this.LiveView(connected)) { IsBackground = true, Name = "Live view" }.Start();
        }

        public override void Stop()
        {
            this.Release();
            this.OnCameraDisconnected();
        }

        public override void Pause()
        {
            this.playing.Reset();
        }

        public override void Resume()
        {
            this.playing.Set();
        }

        public override void UpdateAeAf()
        {
            this.camera?.UpdateAeAf();
        }

        public override bool CaptureImage(ICaptureDestination destination)
        {
            PropertyItem[] propertyItems = null;
            // Without a camera, or when the capture fails, picture is null and the result is Fail.
            var picture = this.camera?.Capture(out propertyItems);
            var result = picture == null ? CaptureResult.Fail : this.worker.ProcessCapture(picture, propertyItems, destination);

            this.OnCaptureCompleted(result);
            return result.IsSuccessful();
        }

        private void LiveView(AbstractCamera liveCamera)
        {
            this.worker.CameraPlayingStarted();
            while (this.camera == liveCamera)
            {
                // Times out every 66 ms while paused, so a paused loop still notices the camera
                // being released.
                if (!this.playing.Wait(FrameInterval))
                {
                    continue;
                }

                using (var frame = liveCamera.GetLiveViewFrame())
                {
                    if (frame == null)
                    {
                        // A null frame means the camera failed and Call has already released it
                        // and reported the error.
                        return;
                    }

                    // Read every frame, so a resized preview applies from the next frame.
                    this.previewResizingProcessor.TargetSize = this.previewContainer.Value.LiveViewSize;
                    this.worker.ProcessPreview(frame);
                }

                Thread.Sleep(FrameInterval);
            }
        }

        private void CameraDisposed(object sender, EventArgs<CameraError> e)
        {
            var failed = (AbstractCamera)sender;
            // Only the handler that clears the field from this very camera reports. A release
            // asked for (None) or one of a camera already replaced is skipped, so each failure is
            // reported once.
            if (e.Data == CameraError.None || Interlocked.CompareExchange(ref this.camera, null, failed) != failed)
            {
                return;
            }

            // The released camera's parameters stay readable for the handler.
            this.HandleError(e.Data, () => failed.ParametersData.IsManualExpositionSupported);
        }

        private void HandleError(CameraError error, Func<bool> isManualExpositionSupported)
        {
            var handler = this.createErrorHandler();
            handler.HandleError(error, isManualExpositionSupported);

            // a camera that connected while the error was shown stays connected
            if (this.camera == null)
            {
                // Only when no camera is connected, so a camera that connected while the error was
                // shown stays connected.
                this.OnCameraDisconnected(handler.NeedsReconnect, handler.Message);
            }
        }

        private void Release()
        {
            Interlocked.Exchange(ref this.camera, null)?.Dispose();
        }

        /// <summary>
        /// Sets the camera values chosen on the camera.
        /// </summary>
        private void ApplyParameters()
        {
            var connected = this.camera;
            if (connected == null)
            {
                return;
            }

            // Stops ParametersChanged from saving the half-applied set after each SetParam, which
            // would overwrite the saved values still to be applied.
            this.applyingParameters = true;
            try
            {
                // The format is "Name=value;Name=value", e.g. "ISO=72;FlashMode=1". An empty
                // setting sets nothing. An unknown name, a missing "=" or a non-number throws.
                foreach (var pair in Settings.Default.CameraParameters.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=')))
                {
                    connected.SetParam((ParametersData.ParametersId)Enum.Parse(typeof(ParametersData.ParametersId), pair[0]), int.Parse(pair[1]));
                }
            }
            finally
            {
                this.applyingParameters = false;
            }

            // A single notice after all are set, saving the values the camera read back.
            this.ParametersChanged();
        }

        private void ParametersChanged()
        {
            var connected = this.camera;
            if (!this.applyingParameters && connected != null)
            {
                // Read-back values, which may differ from those asked for, so the saved string
                // follows the camera.
                var parameters = string.Join(";", connected.ParametersData.Values.Select(p => p.Key + "=" + p.Value));
                if (parameters != Settings.Default.CameraParameters)
                {
                    Settings.Default.CameraParameters = parameters;
                    // Saved only when the string changed.
                    Settings.Default.Save();
                }
            }

            // Sent even without a camera or while applying.
            this.cameraPropertyChanged.OnNext(Unit.Default);
        }
    }
}
