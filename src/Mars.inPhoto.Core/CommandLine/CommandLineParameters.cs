/*
 * Holds the command-line switches that CommandLineService parses and that the bootstrapper sends
 * between instances.
 */
namespace Mars.inPhoto.Core.CommandLine
{
    /// <summary>
    /// Keeps command line parameters.
    /// </summary>
    public class CommandLineParameters
    {
        public bool Twain { get; set; }
        public bool Capture { get; set; }
        public string Profile { get; set; }
        public WindowMode WindowMode { get; set; }
        public bool Shutdown { get; set; }
        public bool Activate { get; set; }
    }
}
