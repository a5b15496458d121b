/*
 * Common base for the A/B test analytics events, holding three identifiers: test instance, group
 * and dashboard publish id. Its two constructors map the same fields from either source. An AbTest
 * nests its group id under Group, while an AbServerTest stores it as a flat field.
 */
using SynetroAnalytics;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics.AnalyticsEvents
{
    public abstract class EventBase
    {
        protected EventBase(AbTest abTest)
        {
            AbTestInstanceId = abTest.Id;
            AbTestGroupId = abTest.Group.Id;
            DashboardPublishId = abTest.PublishId;
        }

        protected EventBase(AbServerTest abServerTest)
        {
            AbTestInstanceId = abServerTest.AbTestId;
            AbTestGroupId = abServerTest.AbTestGroupId;
            DashboardPublishId = abServerTest.PublishId;
        }

        private RequiredParam<string> AbTestInstanceId { get; set; }

        private RequiredParam<string> AbTestGroupId { get; set; }

        private RequiredParam<string> DashboardPublishId { get; set; }
    }
}
