/*
 * Base Autofac module that scans its own assembly for concrete classes implementing IService. Each
 * one is registered under all its interfaces, and the registration is shaped by any
 * ServiceMetaAttribute found on the class or its interfaces. Subclasses add option pages from
 * other assemblies through RegisterOptionsPages.
 */
namespace Mars.inPhoto.Core
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;

    using Autofac;

    using Common.Options;

    /// <summary>
    /// Registers the services of the assembly.
    /// </summary>
    public abstract class ModuleBase : Autofac.Module
    {
        private readonly HashSet<Assembly> pageAssemblies = new HashSet<Assembly>();

        protected override void Load(ContainerBuilder builder)
        {
            // typeof(ModuleBase).Assembly is fixed, so a subclass in another assembly still scans
            // this assembly and not its own.
            var types = typeof(ModuleBase).Assembly.GetTypes()
                .Where(t => typeof(IService).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract);

            foreach (var type in types)
            {
                var metas = new[] { type }.Concat(type.GetInterfaces())
                    .Select(t => t.GetCustomAttribute<ServiceMetaAttribute>())
                    .Where(m => m != null)
                    .ToArray();

                var registration = builder.RegisterType(type).AsImplementedInterfaces();
                if (metas.Any(m => m.RegisterSelf))
                {
                    registration.AsSelf();
                }

                if (metas.Any(m => m.Shared))
                {
                    registration.SingleInstance();
                }

                // All over an empty array is true, so a class with no attribute anywhere gets
                // property injection. Any over the same empty array is false, so such a class is
                // neither registered as itself nor shared.
                if (metas.All(m => m.PropertiesAutowired))
                {
                    registration.PropertiesAutowired();
                }
            }
        }

        protected void RegisterOptionsPages(ContainerBuilder builder, Assembly assembly)
        {
            // HashSet.Add returns false for an assembly already seen, so a second call for the
            // same assembly registers nothing.
            if (!this.pageAssemblies.Add(assembly))
            {
                return;
            }

            builder.RegisterAssemblyTypes(assembly)
                .Where(t => typeof(IOptionPage).IsAssignableFrom(t) && !t.IsAbstract)
                .As<IOptionPage>();
        }
    }
}
