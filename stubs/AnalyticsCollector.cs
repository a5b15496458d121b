// Stand-in for the analytics SDK and its collector service: instead of sending events it records
// them, each with its [Event] name and the values of its RequiredParam/OptionalParam properties.
using System;
using System.Collections.Generic;
using System.Reflection;
using SynetroAnalytics;
using VelviNia.Analytics.Interfaces;

public class AnalyticsCollector : IAnalytics
{
    public class LoggedEvent
    {
        public LoggedEvent(string name, SortedDictionary<string, object> parameters)
        {
            Name = name;
            Parameters = parameters;
        }

        public string Name { get; private set; }

        public SortedDictionary<string, object> Parameters { get; private set; }
    }

    public readonly List<LoggedEvent> Events = new List<LoggedEvent>();

    public event Action<LoggedEvent> EventLogged;

    /// <summary>
    /// The game registers no event decorator.
    /// </summary>
    public void RegisterDecorator(IEventDecorator decorator)
    {
        throw new NotSupportedException("No event decorators in the analytics stand-in");
    }

    /// <summary>
    /// Records the event: parameters by property name (first letter lower case), private ones of
    /// base classes too; unset or null optional ones are left out.
    /// </summary>
    public void LogEvent(object eventObject, double overrideEventTimestamp = -1, string overrideSessionId = null)
    {
        var parameters = new SortedDictionary<string, object>();
        for (Type type = eventObject.GetType(); type != null; type = type.BaseType)
        {
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                Type kind = property.PropertyType.IsGenericType ? property.PropertyType.GetGenericTypeDefinition() : null;
                if (kind != typeof(RequiredParam<>) && kind != typeof(OptionalParam<>))
                {
                    continue;
                }
                object param = property.GetValue(eventObject, null);
                object value = param == null ? null : property.PropertyType.GetProperty("Value").GetValue(param, null);
                if (value != null || kind == typeof(RequiredParam<>))
                {
                    parameters[char.ToLowerInvariant(property.Name[0]) + property.Name.Substring(1)] = value;
                }
            }
        }
        var attribute = (EventAttribute)Attribute.GetCustomAttribute(eventObject.GetType(), typeof(EventAttribute));
        var logged = new LoggedEvent(attribute.Name, parameters);
        Events.Add(logged);
        if (EventLogged != null)
        {
            EventLogged(logged);
        }
    }
}
