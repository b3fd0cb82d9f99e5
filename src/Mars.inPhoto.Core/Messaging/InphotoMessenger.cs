namespace Mars.inPhoto.Core.Messaging
{
    using Common.Messaging;

    using CommandLine;

    /// <summary>
    /// Hands the command line of a second start to the running instance of the product.
    /// </summary>
    public class InphotoMessenger : PipeMessenger<CommandLineMessage>, IInphotoMessenger
    {
        private readonly ICommandLineMessageHandler handler;

        public InphotoMessenger(string productName, ICommandLineMessageHandler handler)
            : base(productName.Replace(" ", string.Empty) + ".CommandLine")
        {
            this.handler = handler;
        }

        public void SendCommandLine(CommandLineParameters parameters)
        {
            this.Send(new CommandLineMessage { CmdLine = parameters });
        }

        protected override void Receive(CommandLineMessage message)
        {
            this.handler.Handle(message);
        }
    }
}
