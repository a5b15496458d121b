using System;

/// <summary>
/// Gives a property's JSON key, and the element type of a List&lt;T&gt;.
/// </summary>
[AttributeUsage(AttributeTargets.Property)]
public class JsonSerializableAttribute : Attribute
{
    public JsonSerializableAttribute(string key, Type elementType = null)
    {
        Key = key;
        ElementType = elementType;
    }

    public string Key { get; private set; }

    public Type ElementType { get; private set; }
}
