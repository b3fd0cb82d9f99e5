namespace Mars.Common.Tools
{
    /// <summary>
    /// Tells whether a text can be a file name on any system.
    /// </summary>
    public class FileNameValidator
    {
        public string InvalidFileNameChars
        {
            get { return "\\/:*?\"<>|"; }
        }

        public bool ValidateFileName(string name)
        {
            // Rejects names that are empty or only whitespace, and names containing any of these
            // characters anywhere.
            return name.Trim().Length > 0 && name.IndexOfAny(this.InvalidFileNameChars.ToCharArray()) < 0;
        }
    }
}
