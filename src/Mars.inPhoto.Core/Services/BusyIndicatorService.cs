/*
 * Shows a busy form centered over a parent control, scheduling all form work on the given
 * scheduler. SetParent must be called before Show, because the indicator attaches to and centers
 * on that parent. Show returns a disposable whose disposal schedules Close. A form created from a
 * message is disposed on close, while a caller's form is only hidden.
 */
using System;
using System.Reactive.Concurrency;
using System.Windows.Forms;
using Mars.Common;
using Mars.Common.Tools;
using Mars.inPhoto.Core.Controls;
namespace Mars.inPhoto.Core.Services
{
    internal class BusyIndicatorService : IBusyIndicatorService, IService
    {
        private readonly IScheduler scheduler;
        private Control parent;
        public BusyIndicatorService(IScheduler scheduler)
        {
            this.scheduler = scheduler;
        }
        public void SetParent(Control parent)
        {
            parent.NotNull("parent");
            this.parent = parent;
        }
        public IDisposable Show(string message)
        {
            var indicator = new BusyIndicator<ProgressForm>(parent, message);
            return ShowForm(indicator);
        }
        public IDisposable Show(Form form)
        {
            var indicator = new BusyIndicator<Form>(parent, form);
            return ShowForm(indicator);
        }
        /// <summary>
        /// Show and a DoEvents pass are queued in order, so the form can paint before other work
        /// continues.
        /// </summary>
        private IDisposable ShowForm<T>(BusyIndicator<T> indicator) where T : Form, new()
        {
            Scheduler.Schedule(scheduler, indicator.Show);
            Scheduler.Schedule(scheduler, Application.DoEvents);
            return new Disposable(() =>
            {
                Scheduler.Schedule(scheduler, indicator.Close);
            });
        }

        class BusyIndicator<TForm>
            where TForm : Form, new()
        {
            private readonly Control parent;
            private readonly string message;
            private TForm form;
            /// <summary>
            /// When true, Close hides the form rather than disposing it.
            /// </summary>
            private readonly bool formIsExternallyOwned;

            public BusyIndicator(Control parent, string message)
            {
                this.parent = parent;
                this.message = message;
            }

            public BusyIndicator(Control parent, TForm form)
            {
                this.parent = parent;
                this.form = form;
                this.formIsExternallyOwned = true;
            }

            public void Show()
            {
                // A message indicator creates its form lazily on first Show.
                if (form == null)
                    form = new TForm();
                form.Parent = parent;
                if (!formIsExternallyOwned)
                    form.Text = message;
                form.TabStop = false;
                form.BringToFront();
                form.Show();
                // Centers once now, then again on every parent resize.
                CenterForm(null, null);
                parent.SizeChanged += CenterForm;
            }

            public void Close()
            {
                // Unsubscribed first, so a resize after close never reaches a disposed form.
                parent.SizeChanged -= CenterForm;
                if (form == null)
                    return;
                if (formIsExternallyOwned)
                    form.Hide();
                else
                {
                    form.Dispose();
                    form = null;
                }
                Application.DoEvents();
            }

            void CenterForm(object sender, EventArgs e)
            {
                // For a parent of 800x600 and a form of 200x100, the location is (300,250).
                form.Location = new System.Drawing.Point((parent.Width - form.Width) / 2,
                    (parent.Height - form.Height) / 2);
            }
        }
    }
}
