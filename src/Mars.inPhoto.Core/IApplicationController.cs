/*
 * Describes the camera controller the program drives: the camera list and connection state, and
 * observable streams for preview frames, connection changes, reconnect and capture requests and
 * capture results. It also offers commands to connect, pause, resume, stop, capture into a
 * destination, apply processing settings and rotate the image.
 */
using System;
using System.Drawing;
using System.Reactive;
using Mars.inPhoto.Core.Processing;

namespace Mars.inPhoto.Core
{
    public interface IApplicationController
    {
        ICameraList CameraList { get; }
        Size PreviewFrameSize { get; }
        string CurrentCameraID { get; }
        bool IsCameraConnected { get; }

        IObservable<Bitmap> NextPreviewFrame { get; }
        IObservable<Unit> PreviewStarted { get; }
        IObservable<bool> CameraConnected { get; }
        IObservable<Unit> ReconnectRequested { get; }
        IObservable<Unit> ImageCaptureRequested { get; }
        IObservable<CaptureResult> CaptureCompleted { get; }

        void ConfigureWorker();
        void ConnectCamera(ICameraInfo cameraInfo);
        void Stop();
        void Pause();
        void Resume();
        void UpdateAeAf();
        bool CaptureImage(ICaptureDestination destination);

        void ApplyFaceDetectionSettings();
        void ApplyRotationSettings();
        void ApplyBackgroundProcessingSettings();
        void EnableExposureControl(bool enable);
        void RotateLeft();
        void RotateRight();
        void RotationReset();
    }
}
