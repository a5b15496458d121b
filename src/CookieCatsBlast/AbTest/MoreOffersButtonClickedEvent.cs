/*
 * Declares the analytics event sent when the more-offers button is clicked; its constructor passes
 * the A/B test to EventBase.
 */
using SynetroAnalytics;
using VelviNia.AbTesting.Analytics.AnalyticsEvents;
using VelviNia.AbTesting.Models;

namespace CookieCatsBlast.AbTest
{
    [EventAttribute("moreOffersButtonClicked", true)]
    public class MoreOffersButtonClickedEvent : EventBase
    {
        public MoreOffersButtonClickedEvent(VelviNia.AbTesting.Models.AbTest abTest) : base(abTest)
        {
        }
    }
}
