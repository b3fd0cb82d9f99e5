/*
 * One shared object carries the named signals exchanged with the TWAIN data source. Three incoming
 * signals (start, end and unexpected end) are tied to semaphores in CreateSemaphores, and each one
 * raises its matching event. The transfer and close signals are sent outward through SendSignal.
 * Semaphore creation, listening and sending come from the base class SignalListenerBase.
 */
namespace Mars.inPhoto.Core.Messaging.Twain
{
    using System;

    /// <summary>
    /// The signals between the program and its TWAIN data source.
    /// </summary>
    public class TwainMessenger : SignalListenerBase
    {
        private const string TwainStartSignal = "inPhoto.Twain.Start";
        private const string TwainEndSignal = "inPhoto.Twain.End";
        private const string UnexpectedTwainEndSignal = "inPhoto.Twain.UnexpectedEnd";
        private const string TwainTransferSignal = "inPhoto.Twain.Transfer";
        private const string TwainCloseSignal = "inPhoto.Twain.Close";

        public static readonly TwainMessenger Instance = new TwainMessenger();

        private TwainMessenger() : base("TWAIN signals")
        {
        }

        /// <summary>
        /// Each event starts with an empty delegate, so it can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event EventHandler TwainStart = delegate { };

        public event EventHandler TwainEnd = delegate { };

        public event EventHandler UnexpectedTwainEnd = delegate { };

        public void NotifyTwainTransfer()
        {
            this.SendSignal(TwainTransferSignal);
        }

        public void NotifyTwainClose()
        {
            this.SendSignal(TwainCloseSignal);
        }

        /// <summary>
        /// The &amp;&amp; chain stops at the first semaphore that fails and returns false, so the
        /// semaphores after it are never created.
        /// </summary>
        protected override bool CreateSemaphores()
        {
            return this.CreateSemaphore(TwainStartSignal, () => this.TwainStart(this, EventArgs.Empty))
                && this.CreateSemaphore(TwainEndSignal, () => this.TwainEnd(this, EventArgs.Empty))
                && this.CreateSemaphore(UnexpectedTwainEndSignal, () => this.UnexpectedTwainEnd(this, EventArgs.Empty));
        }
    }
}
