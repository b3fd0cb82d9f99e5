/*
 * Contract for passing a command line between program instances, with start and stop calls.
 */
namespace Mars.inPhoto.Core.Messaging
{
    using CommandLine;

    public interface IInphotoMessenger
    {
        bool IsSecondaryInstance();

        void SendCommandLine(CommandLineParameters parameters);

        void Start();

        void Stop();
    }
}
