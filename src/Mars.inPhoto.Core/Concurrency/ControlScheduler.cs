/*
 * An Rx IScheduler that runs work on a Windows Forms control's UI thread. Immediate work is posted
 * with BeginInvoke when called from another thread, and runs inline otherwise. Delayed work uses a
 * Windows Forms Timer that is started on the UI thread, and absolute due times are turned into
 * relative delays. The returned disposables cancel work that has not run yet.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Concurrency;
using System.Windows.Forms;

namespace Mars.inPhoto.Core.Concurrency
{
    public class ControlScheduler : IScheduler
    {
        private readonly Control control;

        public DateTimeOffset Now { get { return Scheduler.Now; } }
        public Control Control { get { return control; } }

        public ControlScheduler(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException("control");
            }
            this.control = control;
        }

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // If the returned disposable is disposed before the posted delegate runs, the action
            // is skipped. If it is disposed afterwards, the action's own disposable is disposed.
            var disposable = new SingleAssignmentDisposable();

            Action run = () =>
            {
                if (!disposable.IsDisposed)
                {
                    disposable.Disposable = action(this, state);
                }
            };

            // Without a window handle BeginInvoke cannot post, so the work runs inline on the
            // calling thread.
            if (control.IsHandleCreated && control.InvokeRequired)
            {
                control.BeginInvoke(run);
            }
            else
            {
                run();
            }

            return disposable;
        }

        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // The firing time is fixed at call time, so time spent posting to the UI thread comes
            // off the delay. For example, a 100 ms delay posted with 30 ms of latency sets a 70 ms
            // timer.
            var fireAt = Now + dueTime;

            Func<IScheduler, TState, IDisposable> startTimer = (scheduler1, state1) =>
            {
                // Normalize turns a negative span into zero. A zero result runs the action at
                // once; a Windows Forms Timer does not accept an interval below 1 ms.
                int dueTimeMs = (int)Scheduler.Normalize(fireAt - Now).TotalMilliseconds;
                if (dueTimeMs == 0)
                {
                    return action(scheduler1, state1);
                }

                var disposable = new MultipleAssignmentDisposable();
                var timer = new Timer();

                // The tick stops and drops the timer so it fires only once, and the action's
                // disposable then replaces the cancel handle.
                timer.Tick += (_, __) =>
                {
                    if (timer != null)
                    {
                        timer.Enabled = false;
                    }
                    timer = null;
                    disposable.Disposable =
                        action(scheduler1, state1);
                };

                timer.Interval = dueTimeMs;
                timer.Enabled = true;

                // Disposing before the tick stops the timer and the action never runs.
                disposable.Disposable = Disposable.Create(() =>
                {
                    if (timer != null)
                    {
                        timer.Enabled = false;
                    }
                    timer = null;
                });

                return disposable;
            };

            if (!control.IsHandleCreated && !Application.MessageLoop)
            {
                // a timer needs a message loop on its thread: wait on the pool, then schedule as without a delay
                return Scheduler.Default.Schedule(state, dueTime, (_, state1) => Schedule(state1, action));
            }
            // The timer is created where startTimer runs, and its Tick is raised on that thread,
            // so calls from other threads post startTimer to the UI thread first.
            if (control.InvokeRequired)
            {
                return Schedule(state, startTimer);
            }
            else
            {
                return startTimer(this, state);
            }
        }

        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            // A due time in the past becomes a negative delay, which the relative overload runs
            // without waiting.
            return Schedule(state, dueTime - Now, action);
        }
    }
}
