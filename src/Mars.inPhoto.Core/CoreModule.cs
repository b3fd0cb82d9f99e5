/*
 * Autofac module that registers the main window, its scheduler, the startup bootstrapper,
 * command-line handling, the profile wizard form, the image processor form, the messenger and the
 * options pages. The main form is one shared instance that also backs the Rx scheduler, so
 * scheduled work runs against that form.
 */
namespace Mars.inPhoto.Core
{
    using System.Reflection;

    using Autofac;

    using Common;
    using Common.Wizard;

    using Concurrency;
    using CommandLine;
    using Messaging;
    using Processing;

    using Services;

    using ImageProcessorModule;

    using UI;

    using Voice;

    public class CoreModule : ModuleBase
    {
        private readonly string[] args;

        /// <summary>
        /// The arguments are kept until the container builds CommandLineService.
        /// </summary>
        public CoreModule(string[] args)
        {
            this.args = args;
        }

        protected override void Load(ContainerBuilder builder)
        {
            base.Load(builder);

            var icon = Properties.Resources.inphotoid;
            builder.RegisterInstance(icon).AsSelf();

            builder.RegisterType<MainForm>()
                .AsImplementedInterfaces()
                .As<System.Windows.Forms.Form>()
                .SingleInstance();

            // Resolving Form here yields the single shared MainForm registered above.
            builder.Register(c => new ControlScheduler(c.Resolve<System.Windows.Forms.Form>()))
                .As<System.Reactive.Concurrency.IScheduler>()
                .SingleInstance();

            builder.RegisterType<Bootstrapper>()
                .AsSelf()
                .SingleInstance();
            
            builder.Register(c => new CommandLineService(args, c.Resolve<IMessagingService>()))
                .As<ICommandLineService>()
                .SingleInstance();

            // Without SingleInstance, each resolve of these forms and of Worker gives a new
            // object.
            builder.Register(c => new MasterForm { Text = Properties.Resources.NewProfileWizard })
                .As<IMasterForm>();
            
            builder.RegisterType<ImageProcessorForm>()
                .AsSelf();

            // AppInfo.ProductName is read only when the messenger is resolved, so AppInfo must be
            // initialized by then.
            builder.Register(c => new InphotoMessenger(AppInfo.ProductName, c.Resolve<ICommandLineMessageHandler>()))
                .AsImplementedInterfaces()
                ;

            builder.RegisterType<Worker>()
                .AsSelf();

            RegisterOptionsPages(builder, Assembly.GetExecutingAssembly());
            RegisterOptionsPages(builder, Assembly.GetAssembly(typeof(VoiceOptionsPage)));
        }
    }
}
