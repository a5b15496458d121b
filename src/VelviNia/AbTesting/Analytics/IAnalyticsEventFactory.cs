using VelviNia.AbTesting.Analytics.AnalyticsEvents;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Analytics 
{
	public interface IAnalyticsEventFactory {
		/// <summary>
		/// Overloads split client AbTest from server AbServerTest, each with its own type string.
		/// </summary>
		AbTestReceivedEvent BuildAbTestReceivedEvent(AbTest abTest, string testTypeClient);
		AbTestReceivedEvent BuildAbTestReceivedEvent(AbServerTest abServerTest, string testTypeServer);
		AbTestActivatedEvent BuildAbTestActivatedEvent(AbTest abTest);
		/// <summary>
		/// endedByServer is passed as a string, not a bool.
		/// </summary>
		AbTestDeactivatedEvent BuildAbTestDeactivatedEvent(AbTest abTest, string endedByServer);
		AbTestConversionEvent BuildAbTestConversionEvent(AbTest abTest, string conversionDescription);
	}
}
