using System;

namespace VelviNia.Validation
{
    /// <summary>
    /// Marks a serialized field that may be left empty.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OptionalSerializedFieldAttribute : Attribute
    {
    }
}
