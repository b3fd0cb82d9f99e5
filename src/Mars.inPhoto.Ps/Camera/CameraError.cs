namespace Mars.inPhoto.Ps.Camera
{
    /// <summary>
    /// Why a camera was released.
    /// </summary>
    public enum CameraError
    {
        /// <summary>
        /// A release asked for by the application rather than a failure; the controller does not
        /// report it.
        /// </summary>
        None,
        FatalError,
        IncorrectCameraMode,
        NoFreeDiskSpace,
        OldPSModule,
        LowBatteryLevel
    }
}
