/*
 * Contract for code that acts on a command line received from another program start.
 */
namespace Mars.inPhoto.Core.Messaging
{
    public interface ICommandLineMessageHandler
    {
        void Handle(CommandLineMessage message);
    }
}
