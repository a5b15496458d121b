/*
 * Analytics event recording that a test assignment was received, tagged with a required test type.
 * Built from an AbTest, it sets only the base identifiers and the type. Built from an
 * AbServerTest, it also fills the optional asset bundle, scheduled feature and config ids.
 */
using SynetroAnalytics;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics.AnalyticsEvents
{
    [Event("abTestReceived", true)]
    public class AbTestReceivedEvent : EventBase
    {
        public AbTestReceivedEvent(AbTest abTest, string testType) : base(abTest)
        {
            AbTestType = testType;
        }

        public AbTestReceivedEvent(AbServerTest abServerTest, string testType) : base(abServerTest)
        {
            AbTestType = testType;
            AssetBundleId = abServerTest.AssetBundle;
            ScheduledFeatureId = abServerTest.ScheduledFeature;
            ConfigId = abServerTest.Config;
        }

        public RequiredParam<string> AbTestType { get; set; }

        public OptionalParam<string> AssetBundleId { get; set; }

        public OptionalParam<string> ScheduledFeatureId { get; set; }

        public OptionalParam<string> ConfigId { get; set; }
    }
}
