/*
 * Exposes the parsed command-line parameters and the raw command line text.
 */
namespace Mars.inPhoto.Core.CommandLine
{
    public interface ICommandLineService
    {
        CommandLineParameters Parameters { get; }

        string CommandLine { get; }
    }
}
