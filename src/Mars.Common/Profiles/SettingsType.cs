namespace Mars.Common.Profiles
{
    /// <summary>
    /// The kind of settings a profile can hold.
    /// </summary>
    public enum SettingsType
    {
        Camera,
        CropFrame,
        ImageResizing,
        ImageCorrection,
        Application,
        Intel
    }
}
