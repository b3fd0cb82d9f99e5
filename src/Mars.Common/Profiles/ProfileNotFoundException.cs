namespace Mars.Common.Profiles
{
    using Exceptions;

    /// <summary>
    /// Thrown when no profile has the name asked for.
    /// </summary>
    public class ProfileNotFoundException : MarsException
    {
        public ProfileNotFoundException(string name)
            : base(string.Format("Profile \"{0}\" not found", name))
        {
        }
    }
}
