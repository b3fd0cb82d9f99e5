/*
 * Turns a parsed command-line message into calls on the message handler and the profiles service,
 * each resolved lazily on first use. A shutdown request ends handling at once; otherwise
 * activation, profile, window mode, TWAIN mode and capture are applied in that order.
 */
namespace Mars.inPhoto.Core.Messaging
{
    using System;

    using Profiles;

    internal class CommandLineMessageHandler : ICommandLineMessageHandler, IService
    {
        private readonly Lazy<IMessageHandler> handler;
        private readonly Lazy<IProfilesService> profilesService;

        public CommandLineMessageHandler(Lazy<IMessageHandler> handler, Lazy<IProfilesService> profilesService)
        {
            this.handler = handler;
            this.profilesService = profilesService;
        }

        public void Handle(CommandLineMessage message)
        {
            if (message.CmdLine.Shutdown)
            {
                handler.Value.Shutdown();
                return;
            }

            if (message.CmdLine.Activate)
            {
                handler.Value.Activate();
            }

            if (!string.IsNullOrEmpty(message.CmdLine.Profile))
            {
                profilesService.Value.Apply(message.CmdLine.Profile);
            }

            // UnSpecified leaves the window mode as it is; Compact passes true, and any other
            // value passes false.
            if (message.CmdLine.WindowMode != CommandLine.WindowMode.UnSpecified)
            {
                var isCompact = message.CmdLine.WindowMode == CommandLine.WindowMode.Compact;
                handler.Value.SetCompactMode(isCompact);
            }

            // TWAIN mode is skipped when the same message also asks for activation.
            if (message.CmdLine.Twain && !message.CmdLine.Activate)
            {
                handler.Value.SetTwainMode();
            }

            if (message.CmdLine.Capture)
            {
                handler.Value.Capture();
            }
        }
    }
}
