/*
 * Analytics event for a deactivated test, carrying the EventBase identifiers plus a required
 * reason that AnalyticsReporter sets to one of two fixed strings.
 */
using SynetroAnalytics;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics.AnalyticsEvents
{
    [Event("abTestDeactivated", true)]
    public class AbTestDeactivatedEvent : EventBase
    {
        public AbTestDeactivatedEvent(AbTest abTest, string deactivationReason) : base(abTest)
        {
            DeactivationReason = deactivationReason;
        }

        public RequiredParam<string> DeactivationReason { get; set; }
    }
}
