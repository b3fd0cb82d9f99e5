/*
 * Shows the camera's battery level in the info bar, refreshing the text each time the application
 * controller reports a camera property change.
 */
namespace Mars.inPhoto.Ps.Gui
{
    using System;
    using Core;
    using Core.UI.InfoBar;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;

    [ServiceMeta(RegisterSelf = true)]
    internal class BatteryLevelInfoUpdater : IService
    {
        private readonly IInfoBarControls controls;
        private readonly ApplicationController applicationController;
        private readonly IScheduler scheduler;

        public BatteryLevelInfoUpdater(
            IInfoBarControls controls, 
            ApplicationController applicationController,
            IScheduler scheduler)
        {
            this.controls = controls;
            this.applicationController = applicationController;
            this.scheduler = scheduler;
        }

        public void Initialize()
        {
            // ObserveOn delivers each notification on the injected scheduler, so the control's
            // Text is set there rather than on the thread that raised the camera event.
            applicationController.CameraPropertyChanged
                .ObserveOn(scheduler)
                .Subscribe(_ => Update());
        }

        public void Update()
        {
            // The level is formatted with its default string form, so a level of 80 gives "B: 80".
            this.SetText(
                string.Format("B: {0}", applicationController.BatteryLevel));
        }

        public void SetText(string text)
        {
            this.controls.BatteryLevelStatus.Text = text;
        }
    }
}
