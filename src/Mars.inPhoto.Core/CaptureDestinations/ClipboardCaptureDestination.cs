/*
 * Copies a capture's preview image to the Windows clipboard. Clipboard.SetImage runs through the
 * injected scheduler and the call waits for it to finish, so the clipboard is set on the thread
 * that scheduler targets.
 */
using Mars.inPhoto.Core.Concurrency;
using Mars.inPhoto.Core.Processing;
using System.Reactive.Concurrency;

namespace Mars.inPhoto.Core.CaptureDestinations
{
    public class ClipboardCaptureDestination : ICaptureDestination, IService
    {
        private readonly IScheduler scheduler;

        public ClipboardCaptureDestination(IScheduler scheduler)
        {
            this.scheduler = scheduler;
        }

        public void Receive(ProcessorContext context)
        {
            scheduler.ScheduleAndWait(() => System.Windows.Forms.Clipboard.SetImage(context.Preview));
        }
    }
}
