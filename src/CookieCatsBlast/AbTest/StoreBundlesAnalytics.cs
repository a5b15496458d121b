/*
 * Sends store-bundle A/B test analytics. Each call to LogMoreOffersButtonClicked asks the model
 * which test it assigns to the injected listener, then logs a click event for that test.
 */
using VelviNia.Analytics.Interfaces;
using VelviNia.AbTesting.Models;
using VelviNia.AbTesting.Handling;

namespace CookieCatsBlast.AbTest
{
    public class StoreBundlesAnalytics
    {
        private readonly IAnalytics analytics;
        private readonly IAbTestModel abTestModel;
        private readonly IAbTestListener listener;

        public StoreBundlesAnalytics(IAnalytics analytics, IAbTestModel abTestModel, IAbTestListener listener)
        {
            this.analytics = analytics;
            this.abTestModel = abTestModel;
            this.listener = listener;
        }

        private VelviNia.AbTesting.Models.AbTest GetAbTest()
        {
            return abTestModel.GetTestForResponder(listener);
        }

        public void LogMoreOffersButtonClicked()
        {
            // The test is looked up on every call rather than stored in the constructor, so the
            // event carries whatever test the model returns at logging time.
            analytics.LogEvent(new MoreOffersButtonClickedEvent(GetAbTest()), -1d, null);
        }
    }
}
