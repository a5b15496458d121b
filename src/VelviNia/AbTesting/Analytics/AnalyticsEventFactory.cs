/*
 * Builds the A/B test analytics event objects, one method per event kind, and each method passes
 * its arguments straight to the matching event constructor. The two received-event overloads
 * differ in their source: a client-side AbTest, or an AbServerTest whose constructor also copies
 * its asset bundle, scheduled feature and config ids.
 */
using VelviNia.AbTesting.Analytics.AnalyticsEvents;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics
{
    public class AnalyticsEventFactory : IAnalyticsEventFactory
    {
        public AbTestReceivedEvent BuildAbTestReceivedEvent(AbTest abTest, string testType)
        {
            return new AbTestReceivedEvent(abTest, testType);
        }

        public AbTestReceivedEvent BuildAbTestReceivedEvent(AbServerTest abServerTest, string testType)
        {
            return new AbTestReceivedEvent(abServerTest, testType);
        }

        public AbTestActivatedEvent BuildAbTestActivatedEvent(AbTest abTest)
        {
            return new AbTestActivatedEvent(abTest);
        }

        public AbTestDeactivatedEvent BuildAbTestDeactivatedEvent(AbTest abTest, string deactivationReason)
        {
            return new AbTestDeactivatedEvent(abTest, deactivationReason);
        }

        public AbTestConversionEvent BuildAbTestConversionEvent(AbTest abTest, string conversionDescription)
        {
            return new AbTestConversionEvent(abTest, conversionDescription);
        }
    }
}
