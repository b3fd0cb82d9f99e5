namespace Mars.Common.Messaging
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    using Logging;

    /// <summary>
    /// Passes messages from a second start of a program to its running instance through a named pipe.
    /// </summary>
    public abstract class PipeMessenger<TMessage>
    {
        private const int ConnectTimeout = 500;

        private readonly string pipeName;
        private readonly XmlSerializer serializer = new XmlSerializer(typeof(TMessage));
        private SynchronizationContext uiContext;
        private volatile bool listening;

        protected PipeMessenger(string pipeName)
        {
            this.pipeName = pipeName;
        }

        /// <summary>
        /// Tells whether another instance listens already.
        /// </summary>
        public bool IsSecondaryInstance()
        {
            try
            {
                using (var client = new NamedPipeClientStream(".", this.pipeName, PipeDirection.Out))
                {
                    client.Connect(ConnectTimeout);
                    return true;
                }
            }
            catch (Exception ex) when (ex is TimeoutException || ex is IOException)
            {
                return false;
            }
        }

        /// <summary>
        /// Listens on the calling (UI) thread's behalf until <see cref="Stop"/>.
        /// </summary>
        public void Start()
        {
            this.uiContext = new WindowsFormsSynchronizationContext();
            this.listening = true;
            new Thread(this.Listen) { IsBackground = true, Name = "Messenger" }.Start();
        }

        public void Stop()
        {
            this.listening = false;
        }

        /// <summary>
        /// Sends the message to the running instance; in the running instance itself it is handled at once.
        /// </summary>
        protected void Send(TMessage message)
        {
            if (this.listening)
            {
                this.Receive(message);
                return;
            }

            // the running instance listens anew after each connection: a connection made meanwhile is dropped, so try again
            for (var attempt = 1; ; attempt++)
            {
                try
                {
                    using (var client = new NamedPipeClientStream(".", this.pipeName, PipeDirection.Out))
                    {
                        client.Connect(ConnectTimeout);
                        this.serializer.Serialize(client, message);
                        return;
                    }
                }
                catch (IOException) when (attempt < 5)
                {
                    Thread.Sleep(100);
                }
            }
        }

        protected abstract void Receive(TMessage message);

        private void Listen()
        {
            while (this.listening)
            {
                try
                {
                    using (var server = new NamedPipeServerStream(this.pipeName, PipeDirection.In))
                    {
                        server.WaitForConnection();
                        var text = new StreamReader(server).ReadToEnd();
                        if (this.listening && text.Length > 0)
                        {
                            var message = (TMessage)this.serializer.Deserialize(new StringReader(text));
                            this.uiContext.Post(_ => this.Receive(message), null);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Log.ErrorFormat("Messenger: {0}", ex);
                }
            }
        }
    }
}
