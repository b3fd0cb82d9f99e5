/*
 * Lets processes signal each other through named system semaphores. A subclass creates its
 * semaphores and their handlers in CreateSemaphores. Start then runs a background thread that
 * polls them and invokes the handler of each signalled one. The thread closes the semaphores after
 * Stop clears the running flag. SendSignal is the sending side: it releases a semaphore that
 * another process created under that name.
 */
namespace Mars.inPhoto.Core.Messaging.Twain
{
    using System.Threading;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;

    using Common.Logging;

    public abstract class SignalListenerBase
    {
        [DebuggerDisplay("Signal: {Name}")]
        private class SignalInfo
        {
            public string Name { get; set; }
            public Semaphore Semaphore { get; set; }
            public System.Action Handler { get; set; }
        }
        
        /// <summary>
        /// Volatile so that the polling loop sees a Stop called from another thread.
        /// </summary>
        private volatile bool appIsRunning;
        private readonly List<SignalInfo> signals = new List<SignalInfo>();
        private readonly string threadName;
        
        protected SignalListenerBase(string threadName)
        {
            this.threadName = threadName;
        }

        /// <summary>
        /// Returns false only when no semaphore by that name exists. A semaphore already at its
        /// maximum count of 1 means a signal is still pending, so that case also counts as sent.
        /// </summary>
        public bool SendSignal(string semaphoreName)
        {
            Semaphore semaphore = null;
            try
            {
                semaphore = Semaphore.OpenExisting(semaphoreName);
                semaphore.Release();
                semaphore.Close();
                Log.DebugFormat("'{0}' signal have been sent", semaphoreName);
                return true;
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                return false;
            }
            
            catch (SemaphoreFullException)
            {
                semaphore.Close();
                return true;
            }
        }

        private void CloseSemaphores()
        {
            foreach (var signal in signals)
            {
                signal.Semaphore.Close();
            }
        }

        protected bool CreateSemaphore(string name, System.Action handler)
        {
            Semaphore semaphore;
            try
            {
                // Initial count 0 and maximum 1: repeated sends before the listener wakes collapse
                // into one handler call.
                semaphore = new Semaphore(0, 1, name);
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // Closes every semaphore already created, and the false result lets Start skip the
                // listener.
                CloseSemaphores();
                return false;
            }
            catch (System.Exception ex)
            {
                Log.Error(ex.ToString());
                CloseSemaphores();
                return false;
            }

            var signal = new SignalInfo { Name = name, Semaphore = semaphore, Handler = handler };
            signals.Add(signal);

            return true;
        }

        protected abstract bool CreateSemaphores();

        private void SignalListenerProcess()
        {
            if (!signals.Any())
            {
                return;
            }

            Log.InfoFormat("Signals listener '{0}' started", threadName);
            while (appIsRunning)
            {
                // ToArray makes all waits finish before any handler runs. Each wait lasts up to
                // 100 ms, so one pass takes about 100 ms per unsignalled semaphore plus the 100 ms
                // sleep below.
                var signaled = signals.Where(x => x.Semaphore.WaitOne(100, false)).ToArray();
                foreach (var signaledInfo in signaled)
                {
                    Log.DebugFormat("'{0}' signal have been received", signaledInfo.Name);
                    signaledInfo.Handler.Invoke();
                }

                Thread.Sleep(100);
            }

            CloseSemaphores();
        }

        public void Start()
        {
            if (!CreateSemaphores())
            {
                return;
            }

            appIsRunning = true;
            var signalsListener = new Thread(SignalListenerProcess) { Name = threadName, Priority = ThreadPriority.BelowNormal};
            signalsListener.Start();
        }

        public void Stop()
        {
            appIsRunning = false;
        }
    }
}
