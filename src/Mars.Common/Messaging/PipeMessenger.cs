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
        private const int Acknowledgement = 1;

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
                using (var client = new NamedPipeClientStream(".", this.pipeName, PipeDirection.InOut))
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

            // the running instance listens anew after each connection: a connection made meanwhile is dropped
            // unanswered, so try again until the message is acknowledged
            var data = new MemoryStream();
            this.serializer.Serialize(data, message);
            for (var attempt = 0; attempt < 5; attempt++)
            {
                try
                {
                    using (var client = new NamedPipeClientStream(".", this.pipeName, PipeDirection.InOut))
                    {
                        client.Connect(ConnectTimeout);
                        client.Write(BitConverter.GetBytes((int)data.Length), 0, sizeof(int));
                        data.WriteTo(client);
                        if (client.ReadByte() == Acknowledgement)
                        {
                            return;
                        }
                    }
                }
                catch (Exception ex) when (ex is TimeoutException || ex is IOException)
                {
                }

                Thread.Sleep(100);
            }

            throw new IOException("The running instance did not take the message.");
        }

        protected abstract void Receive(TMessage message);

        private void Listen()
        {
            while (this.listening)
            {
                try
                {
                    using (var server = new NamedPipeServerStream(this.pipeName, PipeDirection.InOut))
                    {
                        server.WaitForConnection();
                        var reader = new BinaryReader(server);
                        var data = reader.ReadBytes(reader.ReadInt32());
                        server.WriteByte(Acknowledgement);
                        if (this.listening)
                        {
                            var message = (TMessage)this.serializer.Deserialize(new MemoryStream(data));
                            this.uiContext.Post(_ => this.Receive(message), null);
                        }
                    }
                }
                catch (EndOfStreamException)
                {
                    // IsSecondaryInstance of another start connects without a message
                }
                catch (Exception ex) when (this.listening)
                {
                    Log.ErrorFormat("Messenger: {0}", ex);
                }
            }
        }
    }
}
