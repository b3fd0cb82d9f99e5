using System;
using Mars.inPhoto.Core.Controls;
namespace Mars.inPhoto.Core.Services
{
    public class TimerService : ITimerService, IService
    {
        private readonly CountdownTimer timer;
        private readonly IBusyIndicatorService indicator;
        private readonly IStatusService status;
        private IDisposable message;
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
            Action onStart = () => message = this.indicator.Show("Timer...");
            Action<long> onTick = tick => this.status.Update(string.Format("Timer {0} seconds from {1}", tick, Seconds));
            Action onStop = () => message.Dispose();
            timer = new CountdownTimer(onStart, onTick, onStop);
        }
        public void Start()
        {
            timer.Start();
        }
    }
}
