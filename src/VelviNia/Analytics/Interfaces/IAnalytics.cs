/*
 * Analytics entry point: registers decorators and logs any event object, with optional timestamp
 * and session overrides that default to -1 and null.
 */
namespace VelviNia.Analytics.Interfaces
{
    public interface IAnalytics
    {
        void RegisterDecorator(IEventDecorator decorator);
        void LogEvent(object eventObject, double overrideEventTimestamp = -1, string overrideSessionId = null);
    }
}
