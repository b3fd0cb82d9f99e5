/*
 * Wraps a countdown timer that shows a busy indicator while it runs and reports each tick to the
 * status service. Enabled and Seconds pass straight through to the timer. The stop action disposes
 * the indicator created by the start action, so it relies on start running first.
 */
using System;
using Mars.inPhoto.Core.Controls;
namespace Mars.inPhoto.Core.Services
{
    public class TimerService : ITimerService, IService
    {
        private readonly CountdownTimer timer;
        private readonly IBusyIndicatorService indicator;
        private readonly IStatusService status;
        private IDisposable busyIndicator;
        public bool Enabled
        {
            get { return timer.Enabled; }
            set { timer.Enabled = value; }
        }
        public int Seconds
        {
            get { return timer.Seconds; }
            set { timer.Seconds = value; }
        }
        public TimerService(IBusyIndicatorService indicator, IStatusService status)
        {
            this.indicator = indicator;
            this.status = status;
            Action onStart = () => busyIndicator = this.indicator.Show("Timer...");
            // Reports the tick value against the configured Seconds, for example "Timer 3 seconds
            // from 10".
            Action<long> onTick = tick => this.status.Update(string.Format("Timer {0} seconds from {1}", tick, Seconds));
            Action onStop = () => busyIndicator.Dispose();
            timer = new CountdownTimer(onStart, onTick, onStop);
        }
        public void Start()
        {
            timer.Start();
        }
    }
}
