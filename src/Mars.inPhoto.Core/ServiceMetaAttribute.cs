namespace Mars.inPhoto.Core
{
    using System;

    /// <summary>
    /// Tells how a service is registered; a class takes its interfaces' meta.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface, Inherited = true)]
    public class ServiceMetaAttribute : Attribute
    {
        public ServiceMetaAttribute()
        {
            // Property autowiring is on unless an attribute turns it off.
            this.PropertiesAutowired = true;
        }

        public bool Shared { get; set; }

        public bool RegisterSelf { get; set; }

        public bool PropertiesAutowired { get; set; }
    }
}
