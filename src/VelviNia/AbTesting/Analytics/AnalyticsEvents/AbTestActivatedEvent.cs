/*
 * Analytics event marking a test as activated, carrying only the identifiers that EventBase
 * copies.
 */
using SynetroAnalytics;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics.AnalyticsEvents
{
    [Event("abTestActivated", true)]
    public class AbTestActivatedEvent : EventBase
    {
        public AbTestActivatedEvent(AbTest abTest) : base(abTest)
        {
        }
    }
}
