namespace Mars.Common
{
    using System;

    /// <summary>
    /// The value marked may be null.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class CanBeNullAttribute : Attribute
    {
    }
}
