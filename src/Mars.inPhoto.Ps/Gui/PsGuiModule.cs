/*
 * An Autofac module adds the settings form and the fatal error dialog on top of the base
 * registrations. Which form class backs ICameraSettingsForm is decided once, when Load runs.
 */
namespace Mars.inPhoto.Ps.Gui
{
    using System;
    using Autofac;
    using Mars.inPhoto.Core;

    public class PsGuiModule : InphotoModule<CameraList, ApplicationController>
    {
        public PsGuiModule(ApplicationInformation applicationInformation) : base(applicationInformation)
        {
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);
            // ExternallyOwned keeps the container from disposing the form, so whoever resolves it
            // must close or dispose it.
            builder.RegisterType(GetCameraSettingsFormType()).As<ICameraSettingsForm>().ExternallyOwned();
            builder.RegisterType<FatalErrorDialog>().AsSelf();
        }

        private static Type GetCameraSettingsFormType()
        {
            // The capture flag selects CameraSettingsFormImplus; otherwise CameraSettingsFormId is
            // used.
            return Common.AppInfo.IsCapture ? typeof(CameraSettingsFormImplus) : typeof(CameraSettingsFormId);
        }
    }
}
