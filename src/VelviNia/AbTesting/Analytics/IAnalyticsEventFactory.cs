/*
 * Builds A/B test analytics event objects. Received events come from either an AbTest or an
 * AbServerTest, each tagged with a test type string. The factory also builds activation events,
 * deactivation events carrying a reason, and conversion events carrying a description.
 */
using VelviNia.AbTesting.Analytics.AnalyticsEvents;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics 
{
	public interface IAnalyticsEventFactory {
		AbTestReceivedEvent BuildAbTestReceivedEvent(AbTest abTest, string testType);
		AbTestReceivedEvent BuildAbTestReceivedEvent(AbServerTest abServerTest, string testType);
		AbTestActivatedEvent BuildAbTestActivatedEvent(AbTest abTest);
		/// <summary>
		/// deactivationReason is passed as a string, not a bool.
		/// </summary>
		AbTestDeactivatedEvent BuildAbTestDeactivatedEvent(AbTest abTest, string deactivationReason);
		AbTestConversionEvent BuildAbTestConversionEvent(AbTest abTest, string conversionDescription);
	}
}
