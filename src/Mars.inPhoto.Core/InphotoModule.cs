/*
 * Autofac module that registers a ready-made ApplicationInformation object and the two types given
 * as type arguments. Each product chooses its camera list and its controller through those type
 * arguments, and both become shared single instances.
 */
namespace Mars.inPhoto.Core
{
    using Autofac;

    /// <summary>
    /// Registers the application information, the camera list and the controller of a camera module.
    /// </summary>
    public class InphotoModule<TCameraList, TController> : Module
        where TCameraList : ICameraList
        where TController : IApplicationController
    {
        private readonly ApplicationInformation applicationInformation;

        public InphotoModule(ApplicationInformation applicationInformation)
        {
            this.applicationInformation = applicationInformation;
        }

        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterInstance(this.applicationInformation).AsSelf();
            builder.RegisterType<TCameraList>().As<ICameraList>().AsSelf().SingleInstance();
            // The controller can be resolved as IApplicationController or as its own type.
            // PropertiesAutowired makes the container also fill its settable properties after
            // construction.
            builder.RegisterType<TController>().As<IApplicationController>().AsSelf().SingleInstance().PropertiesAutowired();
        }
    }
}
