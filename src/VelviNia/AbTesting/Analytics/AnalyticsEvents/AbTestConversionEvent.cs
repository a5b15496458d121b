/*
 * Analytics event for a test conversion, carrying the EventBase identifiers plus a required
 * description supplied by the caller.
 */
using SynetroAnalytics;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics.AnalyticsEvents
{
    [Event("abTestConversion", true)]
    public class AbTestConversionEvent : EventBase
    {
        public AbTestConversionEvent(AbTest abTest, string conversionDescription) : base(abTest)
        {
            AbTestConversionDescription = conversionDescription;
        }

        public RequiredParam<string> AbTestConversionDescription { get; set; }
    }
}
