namespace Mars.inPhoto.Ps.Gui
{
    using System;
    using CameraError = Mars.inPhoto.Ps.Camera.CameraError;

    /// <summary>
    /// Tells the user of a camera error and learns whether to reconnect.
    /// </summary>
    public interface ICameraErrorHandler
    {
        bool NeedsReconnect { get; }

        string Message { get; }

        /// <summary>
        /// Support is passed as a callback, so it is asked only if the handler needs it.
        /// </summary>
        void HandleError(CameraError error, Func<bool> isManualExpositionSupported);
    }
}
