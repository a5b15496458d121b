using System;

namespace ConfigSchema
{
    /// <summary>
    /// Marks a config or metadata property that must be given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : Attribute
    {
    }
}
