namespace Mars.Common.Profiles
{
    /// <summary>
    /// A stored profile: its name and the kinds of settings it holds.
    /// </summary>
    public interface IProfileInfo
    {
        string Name { get; }

        SettingsType[] Types { get; }
    }
}
