namespace Mars.inPhoto.Core.Messaging
{
    using CommandLine;

    /// <summary>
    /// A command line handed to the running instance.
    /// </summary>
    public class CommandLineMessage
    {
        /// <summary>
        /// The parsed parameters of the later start.
        /// </summary>
        public CommandLineParameters CmdLine { get; set; }
    }
}
