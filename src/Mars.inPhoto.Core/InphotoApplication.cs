/*
 * Builds an Autofac container from the core module and a subclass's GUI module, then resolves the
 * Bootstrapper from it and runs it. The container is disposed when Run returns. Subclasses supply
 * the GUI module, a one-byte application code and optionally the list of module settings.
 * GetAppInfo combines these with the product type from the configuration into one
 * ApplicationInformation, which is created on the first call and reused.
 */
namespace Mars.inPhoto.Core
{
    using System;
    using System.Configuration;

    using Autofac;

    using Common;
    using Common.Profiles;

    /// <summary>
    /// Builds the container of the program and runs it.
    /// </summary>
    public abstract class InphotoApplication<TCameraList, TController>
        where TCameraList : ICameraList
        where TController : IApplicationController
    {
        private readonly DeviceType deviceType;
        private ApplicationInformation appInfo;

        protected InphotoApplication(DeviceType deviceType)
        {
            this.deviceType = deviceType;
        }

        public void Run(string[] args)
        {
            var builder = new ContainerBuilder();
            // Core is registered before the GUI module, so a GUI registration of the same service
            // becomes the default, since Autofac keeps the last one.
            builder.RegisterModule(new CoreModule(args));
            builder.RegisterModule(this.CreateGuiModule());

            using (var container = builder.Build())
            {
                // Disposing the container afterwards disposes the disposable components it
                // created.
                container.Resolve<Bootstrapper>().Run();
            }
        }

        protected ApplicationInformation GetAppInfo()
        {
            if (this.appInfo == null)
            {
                var setting = ConfigurationManager.AppSettings["ProductType"];
                // A missing or empty ProductType setting means ProductType.ID; parsing ignores
                // case, and an unknown name throws.
                var productType = string.IsNullOrEmpty(setting) ? ProductType.ID : (ProductType)Enum.Parse(typeof(ProductType), setting, true);
                // For example, ProductType.ID gives the name "inPhoto ID".
                var name = "inPhoto " + productType;

                // the modules ask for the edition while the container is built, before the Bootstrapper runs
                AppInfo.Init(name, this.deviceType, productType, new string[0]);
                this.appInfo = new ApplicationInformation(name, this.deviceType, productType, this.GetAppCode(), this.GetModulesSettings());
            }

            return this.appInfo;
        }

        protected abstract InphotoModule<TCameraList, TController> CreateGuiModule();

        protected abstract byte GetAppCode();

        protected virtual ModuleAppSettings[] GetModulesSettings()
        {
            return new ModuleAppSettings[]
            {
                new CoreModuleAppSettings(),
                new ImageProcessorModule.ImageProcessorModuleAppSettings(),
                new BackgroundCorrection.BackgroundCorrectionAppSettings()
            };
        }
    }
}
