/*
 * Turns A/B test lifecycle notifications into analytics events and keeps no state between calls.
 * Each Report method asks the injected factory for the matching event and hands it to LogEvent.
 * The class supplies the fixed strings: received events are typed client for an AbTest and server
 * for an AbServerTest. Deactivations carry endedByServer or unsupportedOnClient, depending on
 * which method the caller uses. Client error events skip the factory and are logged as given.
 */
using VelviNia.AbTesting.Analytics.AnalyticsEvents;
using VelviNia.AbTesting.Models;
using VelviNia.Analytics.Interfaces;

namespace VelviNia.AbTesting.Analytics
{
    public class AnalyticsReporter : IAnalyticsReporter
    {
        private const string TEST_TYPE_SERVER = "server";
        private const string TEST_TYPE_CLIENT = "client";
        private const string ENDED_BY_SERVER = "endedByServer";
        private const string UNSUPPORTED_ON_CLIENT = "unsupportedOnClient";

        private readonly IAnalytics analytics;
        private readonly IAnalyticsEventFactory analyticsEventFactory;
        
        /// <summary>
        /// Both dependencies are stored as given, with no checks. analytics is used by every Report
        /// method, and the factory by all of them except ReportClientErrorEvent.
        /// </summary>
        public AnalyticsReporter(IAnalytics analytics, IAnalyticsEventFactory analyticsEventFactory)
        {
            this.analytics = analytics;
            this.analyticsEventFactory = analyticsEventFactory;
        }

        public void ReportAbTestReceived(AbTest abTest)
        {
            AbTestReceivedEvent analyticsEvent = analyticsEventFactory.BuildAbTestReceivedEvent(abTest, TEST_TYPE_CLIENT);
            analytics.LogEvent(analyticsEvent);
        }

        public void ReportAbTestActivated(AbTest abTest)
        {
            AbTestActivatedEvent analyticsEvent = analyticsEventFactory.BuildAbTestActivatedEvent(abTest);
            analytics.LogEvent(analyticsEvent);
        }

        /// <summary>
        /// Reports the reason endedByServer; use ReportAbTestDeactivatedNoLongerSupported when the
        /// client itself cannot run the test.
        /// </summary>
        public void ReportAbTestDeactivated(AbTest abTest)
        {
            AbTestDeactivatedEvent analyticsEvent = analyticsEventFactory.BuildAbTestDeactivatedEvent(abTest, ENDED_BY_SERVER);
            analytics.LogEvent(analyticsEvent);
        }

        public void ReportAbTestDeactivatedNoLongerSupported(AbTest abTest)
        {
            AbTestDeactivatedEvent analyticsEvent = analyticsEventFactory.BuildAbTestDeactivatedEvent(abTest, UNSUPPORTED_ON_CLIENT);
            analytics.LogEvent(analyticsEvent);
        }

        /// <summary>
        /// The description is passed through unchanged as the event's required conversion
        /// description.
        /// </summary>
        public void ReportAbTestConversion(AbTest abTest, string conversionDescription)
        {
            AbTestConversionEvent analyticsEvent = analyticsEventFactory.BuildAbTestConversionEvent(abTest, conversionDescription);
            analytics.LogEvent(analyticsEvent);
        }

        /// <summary>
        /// The caller supplies an already built event, so no factory call is made.
        /// </summary>
        public void ReportClientErrorEvent(ClientErrorEvent clientErrorEvent)
        {
            analytics.LogEvent(clientErrorEvent);
        }

        public void ReportAbServerTestReceived(AbServerTest abServerTest)
        {
            AbTestReceivedEvent analyticsEvent = analyticsEventFactory.BuildAbTestReceivedEvent(abServerTest, TEST_TYPE_SERVER);
            analytics.LogEvent(analyticsEvent);
        }
    }
}
