/*
 * Holds the camera-controller logic shared by all subclasses. It builds a Worker's processing
 * chain, applies stored settings to each processor, and publishes camera and capture events as Rx
 * streams. ConfigureWorker must run after a subclass has assigned the protected worker field: it
 * locks on worker.SyncRoot through ApplyRotationSettings and subscribes to worker.NextFrame. Each
 * frame the worker raises is cloned and pushed to NextPreviewFrame, and the first frame after a
 * connection also updates the status and fires PreviewStarted. Subclasses call the protected On...
 * methods to publish connection, disconnection and capture events, and they implement the abstract
 * camera operations.
 */
using System;
using System.Drawing;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using BackgroundCorrection;
using ImageProcessorModule;
using Mars.Common;
using Mars.Common.Logging;
using Mars.inPhoto.Core.Processing;
using Mars.inPhoto.Core.Processors;
using Mars.inPhoto.Core.Protection;
using Mars.inPhoto.Core.Services;
using Mars.inPhoto.Core.Properties;
using Settings = Mars.inPhoto.Core.Properties.Settings;

namespace Mars.inPhoto.Core
{
    public abstract class ApplicationControllerBase : IApplicationController
    {
        public ICameraList CameraList { get; set; }
        public IStatusService StatusService { get; set; }
        public Size PreviewFrameSize { get; protected set; }

        /// <summary>
        /// Configures the workers. Can be overridden in the derived classes.
        /// </summary>
        public virtual void ConfigureWorker()
        {
            // The stored rotation, face-detection and background-correction settings are applied
            // before the processors join the chain, so each processor already has its
            // configuration when it is added.
            ApplyRotationSettings();
            ApplyFaceDetectionSettings();
            ApplyBackgroundProcessingSettings();

            // Rotation is flagged for both preview and capturing, so a captured image gets the
            // same orientation as the preview.
            rotateProcessor.Mode = ProcessorMode.Preview | ProcessorMode.Capturing;
            worker.AddProcessor(rotateProcessor);
            worker.AddProcessor(faceDetectionProcessor);
            worker.AddProcessor(previewResizingProcessor);
            worker.AddProcessor(backgroundCorrectionProcessor);
            worker.AddProcessor(faceDrawingProcessor);
            worker.AddProcessor(exposureControlProcessor);

            // The demo caption is added only in demo mode and only for CapturingPostProcess. The
            // product name is inserted into the localized TxtRes.DemoText format.
            if (ProtectionStatus.DemoMode)
            {
                demoTextProcessor.Mode = ProcessorMode.CapturingPostProcess;
                demoTextProcessor.Text = string.Format(TxtRes.DemoText, AppInfo.ProductName);
                worker.AddProcessor(demoTextProcessor);
            }
            // Every frame the worker raises goes through WorkerNextFrame to the NextPreviewFrame
            // subscribers.
            worker.NextFrame += WorkerNextFrame;
        }

        /// <summary>
        /// These are plain Subjects with no replay, so a subscriber that joins late misses values
        /// that were published before it subscribed.
        /// </summary>
        private readonly Subject<Bitmap> nextFrame = new Subject<Bitmap>();
        public IObservable<Bitmap> NextPreviewFrame { get { return nextFrame; } }

        private readonly Subject<Unit> previewStarted = new Subject<Unit>();
        public IObservable<Unit> PreviewStarted { get { return previewStarted; } }

        private readonly Subject<bool> cameraConnected = new Subject<bool>();
        public IObservable<bool> CameraConnected { get { return cameraConnected; } }

        private readonly Subject<Unit> reconnectRequested = new Subject<Unit>();
        public IObservable<Unit> ReconnectRequested { get { return reconnectRequested; } }

        private readonly Subject<Unit> imageCaptureRequested = new Subject<Unit>();
        public IObservable<Unit> ImageCaptureRequested { get { return imageCaptureRequested; } }

        private readonly Subject<CaptureResult> captureCompleted = new Subject<CaptureResult>();
        public IObservable<CaptureResult> CaptureCompleted { get { return captureCompleted; } }

        protected readonly RotateProcessor rotateProcessor = new RotateProcessor();
        protected readonly FaceDetectionProcessor faceDetectionProcessor = new FaceDetectionProcessor();
        protected readonly PreviewResizingProcessor previewResizingProcessor = new PreviewResizingProcessor();

        /// <summary>
        /// Background correction starts disabled. ApplyBackgroundProcessingSettings switches it on
        /// from the BackgroundCorrection settings.
        /// </summary>
        protected readonly BackgroundCorrectionProcessor backgroundCorrectionProcessor = new BackgroundCorrectionProcessor()
        {
            IsEnabled = false
        };

        protected readonly FaceDrawingProcessor faceDrawingProcessor = new FaceDrawingProcessor();
        protected readonly DemoTextProcessor demoTextProcessor = new DemoTextProcessor();

        public void ApplyFaceDetectionSettings()
        {
            faceDetectionProcessor.FaceTrackingSpeed = Settings.Default.FaceTrackingSpeed;
            // Face detection runs only when all three flags are true. For example,
            // EnableFaceDetection and EnableImageProcessing on with EnableFaceTracking off leaves
            // it disabled.
            faceDetectionProcessor.IsEnabled = Settings.Default.EnableFaceDetection &&
                                               Settings.Default.EnableFaceTracking &&
                                               Settings.Default.EnableImageProcessing;

            faceDrawingProcessor.ShowFaceFrame = Settings.Default.ShowFaceFrame;
            Log.InfoFormat("Using {0} processing.", ImageProcessorModule.Properties.Settings.Default.ImageProcessingType);
        }

        /// <summary>
        /// Exposure control acts on preview frames only and stays off until
        /// EnableExposureControl(true) is called.
        /// </summary>
        protected readonly ExposureControlProcessor exposureControlProcessor = new ExposureControlProcessor()
        {
            Mode = ProcessorMode.Preview,
            IsEnabled = false,
        };

        public void EnableExposureControl(bool enable)
        {
            exposureControlProcessor.IsEnabled = enable;
        }

        private void WorkerNextFrame(Bitmap previewFrame)
        {
            // Subscribers get a clone rather than the worker's bitmap. This method keeps no
            // reference to the clone and does not dispose it.
            OnNextPreviewFrame((Bitmap)previewFrame.Clone());
        }

        protected void OnNextPreviewFrame(Bitmap frame)
        {
            nextFrame.OnNext(frame);
        }

        protected void OnCameraConnected(string cameraName)
        {
            // The one-shot frame subscription is set up before cameraConnected fires, so the first
            // frame after the connection cannot slip past it.
            SubscribeToPreviewStart(cameraName);

            var info = string.Format("{0} {1}", Resources.Status_InitializingCamera, cameraName);
            StatusService.Update(info);
            cameraConnected.OnNext(true);
        }

        private IDisposable previewStartSubscription;

        private void SubscribeToPreviewStart(string cameraName)
        {
            previewStartSubscription?.Dispose();
            // Take(1) reacts to the next preview frame only and then completes. Any earlier
            // subscription is disposed first, so a quick reconnect to another camera cannot report
            // the previous camera's name.
            previewStartSubscription = nextFrame.Take(1).Subscribe(_ =>
            {
                var info = string.Format("{0} {1}", Resources.Main_ConnectedTo, cameraName);
                StatusService.Update(info);
                previewStarted.OnNext(Unit.Default);
            });
        }

        protected void OnCameraDisconnected()
        {
            // This overload reports the "no camera" status and requests no reconnect.
            OnCameraDisconnected(false, Resources.Status_NoCamera);
        }
        protected void OnCameraDisconnected(bool reconnect, string message)
        {
            // Disposing here drops a pending "connected to" message if the camera goes away before
            // its first frame arrives.
            previewStartSubscription?.Dispose();
            StatusService.Update(message);
            cameraConnected.OnNext(false);

            if (reconnect)
            {
                reconnectRequested.OnNext(Unit.Default);
            }
        }

        protected void OnCaptureCompleted(CaptureResult result)
        {
            captureCompleted.OnNext(result);
        }

        protected void OnImageCaptureRequested()
        {
            imageCaptureRequested.OnNext(Unit.Default);
        }



        #region Image Processing

        /// <summary>
        /// Subclasses assign this field. Its SyncRoot is the lock that every rotation change below
        /// takes.
        /// </summary>
        protected Worker worker;


        public void ApplyRotationSettings()
        {
            lock (worker.SyncRoot)
            {
                // The face-detection result is reset in the same lock as the rotation change, so a
                // result found under the old orientation is not kept with the new one.
                faceDetectionProcessor.ResetResult();
                rotateProcessor.RotateFlip = Settings.Default.Rotation;
            }
        }

        public void RotateLeft()
        {
            lock (worker.SyncRoot)
            {
                faceDetectionProcessor.ResetResult();
                rotateProcessor.RotateLeft();
                // The new rotation is written back to Settings.Default.Rotation so that
                // ApplyRotationSettings restores it. Nothing here saves the settings to disk.
                Settings.Default.Rotation = rotateProcessor.RotateFlip;
            }
        }

        public void RotateRight()
        {
            lock (worker.SyncRoot)
            {
                faceDetectionProcessor.ResetResult();
                rotateProcessor.RotateRight();
                Settings.Default.Rotation = rotateProcessor.RotateFlip;
            }
        }

        public void RotationReset()
        {
            lock (worker.SyncRoot)
            {
                faceDetectionProcessor.ResetResult();
                rotateProcessor.ResetRotation();
                Settings.Default.Rotation = rotateProcessor.RotateFlip;
            }
        }

        public void ApplyBackgroundProcessingSettings()
        {
            // All background-correction fields are set inside the processor's DoSynchronized call,
            // so they change as one step.
            backgroundCorrectionProcessor.DoSynchronized(() =>
            {
                var backgroundCorrectionSettings = BackgroundCorrection.Properties.Settings.Default;
                backgroundCorrectionProcessor.IsEnabled = backgroundCorrectionSettings.Enabled;
                // The mode is stored as a number and cast to the enum. The preset is looked up by
                // its stored name.
                backgroundCorrectionProcessor.CorrectionMode = (BackgroundCorrectionMode)backgroundCorrectionSettings.Mode;
                backgroundCorrectionProcessor.CorrectionPreset = CorrectionPreset.FindByName(backgroundCorrectionSettings.Preset);
                // Only the Preview flag is toggled, so other flags stay as they are. For example,
                // Capturing|Preview with ProcessPreview false becomes Capturing.
                if (backgroundCorrectionSettings.ProcessPreview)
                {
                    backgroundCorrectionProcessor.Mode |= ProcessorMode.Preview;
                }
                else
                {
                    backgroundCorrectionProcessor.Mode &= ~ProcessorMode.Preview;
                }
            });
        }

        #endregion

        /// <summary>
        /// Connects to the selected camera
        /// </summary>
        /// <param name="cameraInfo">Camera to connect.</param>
        public abstract void ConnectCamera(ICameraInfo cameraInfo);
        /// <summary>
        /// Gets the ID of the currently connected camera.
        /// </summary>
        public abstract string CurrentCameraID { get; }
        /// <summary>
        /// Gets a value indicating whether camera is connected.
        /// </summary>
        public abstract bool IsCameraConnected { get; }
        /// <summary>
        /// Stops this instance.
        /// </summary>
        public abstract void Stop();
        /// <summary>
        /// Captures the image.
        /// </summary>
        public abstract bool CaptureImage(ICaptureDestination destination);
        /// <summary>
        /// Updates the AE/AF parameters.
        /// </summary>
        public abstract void UpdateAeAf();
        /// <summary>
        /// Pauses this instance.
        /// </summary>
        public abstract void Pause();
        /// <summary>
        /// Resumes this instance.
        /// </summary>
        public abstract void Resume();
    }
}
