using System;

namespace SynetroAnalytics
{
    /// <summary>
    /// Names the analytics event a class stands for; its RequiredParam and OptionalParam
    /// properties are the event's parameters.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class EventAttribute : Attribute
    {
        public EventAttribute(string name, bool flag)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
