using System;
using System.Reactive.Concurrency;
using System.Reactive.Linq;

namespace Mars.inPhoto.Core.Concurrency
{
    public static class SchedulerExtensions
    {
        /// <summary>
        /// Runs the action on the scheduler and waits until it is done.
        /// </summary>
        public static void ScheduleAndWait(this IScheduler scheduler, Action action)
        {
            // Wait blocks the caller until the action ends and rethrows any exception the action
            // threw.
            Observable.Start(action, scheduler).Wait();
        }
    }
}
