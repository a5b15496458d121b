using System;

namespace ConfigSchema
{
    /// <summary>
    /// Describes a config or metadata property to whoever edits its values.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DescriptionAttribute : Attribute
    {
        public DescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
