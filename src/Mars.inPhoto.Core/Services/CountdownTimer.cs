/*
 * Runs a blocking countdown on the UI thread. Start calls onStart and reports tick 0, then reports
 * one tick per second through a Windows Forms timer until Seconds is reached, and calls
 * onCompleted before returning.
 */
namespace Mars.inPhoto.Core.Services
{
    using System;
    using System.Threading;
    using System.Windows.Forms;

    using global::Mars.Common.Logging;

    public class CountdownTimer
    {
        private static readonly TimeSpan second = TimeSpan.FromSeconds(1);

        private bool running;

        private readonly Action onStart;

        private readonly Action<long> onTick;

        private readonly Action onCompleted;

        public CountdownTimer(Action onStart, Action<long> onTick, Action onCompleted)
        {
            this.onStart = onStart;
            this.onTick = onTick;
            this.onCompleted = onCompleted;
        }

        public bool Enabled { get; set; }

        public int Seconds { get; set; }

        public void Start()
        {
            // A disabled timer or a Seconds value below 1 returns without calling any callback.
            if (!this.Enabled || Seconds < 1)
            {
                return;
            }

            if (this.running)
            {
                throw new InvalidOperationException("Attempt to start already running timer.");
            }

            Log.Debug("Starting timer...");

            this.running = true;

            this.onStart();

            this.onTick(0);

            var count = 1;

            // Example with Seconds 3: onTick gets 0 at once, then 1, 2 and 3 on the following
            // ticks; the tick reporting 3 also stops the timer and releases the semaphore.
            var finished = new Semaphore(0, int.MaxValue);

            var timer = new System.Windows.Forms.Timer
                            {
                                 Interval = 1000
                            };

            timer.Tick += 
                (s, e) =>
                    {
                        if (count >= this.Seconds)
                        {
                            timer.Enabled = false;
                            finished.Release();
                        }

                        Log.DebugFormat("Timer: tick {0}", count);                        
                        this.onTick(count++);
                    };

            timer.Enabled = true;

            // Forms timer ticks arrive through the message loop, so the thread waits in 100 ms
            // slices and pumps messages with DoEvents; without it no tick would run and this loop
            // would never end. Pumping also lets other UI events run, which is why a second Start
            // is rejected while running.
            while (!finished.WaitOne(100))
            {
                Application.DoEvents();
            }

            timer.Dispose();
            finished.Close();

            this.onCompleted();

            this.running = false;

            Log.Debug("Timer stopped");
        }
    }
}
