/*
 * Keeps the stored list of server tests in step with the "abTests" metadata on cloud responses.
 * The constructor subscribes to response metadata events. For each response, the listener
 * deserializes the tests sent for that endpoint and compares them with the stored server tests
 * through the change utility. It then stores and reports each new test and removes each test the
 * utility reports as ended. The stored list is the one ActiveServerAbTestRequestMetaDataProvider
 * sends back on later requests.
 */
namespace VelviNia.AbTesting.Cloud
{
    using System.Collections;
    using System.Collections.Generic;
    using VelviNia.AbTesting.Analytics;
    using VelviNia.AbTesting.Models;
    using VelviNia.AbTesting.Persistence;
    using VelviNia.AbTesting.Utilities;
    using VelviNia.CallaTec;

    public class CloudMetaDataListener
    {
        private readonly IAnalyticsReporter analyticsReporter;
        private readonly IChangeUtility changeUtility;

        private readonly IPersistableStateHandler persistableStateHandler;

        private readonly ICloudResponseAbServerTestDeserializer cloudResponseAbServerTestDeserializer;

        public CloudMetaDataListener(ICloudResponseEvents cloudResponseEvents,
            IAnalyticsReporter analyticsReporter, IChangeUtility changeUtility,
            IPersistableStateHandler persistableStateHandler,
            ICloudResponseAbServerTestDeserializer cloudResponseAbServerTestDeserializer)
        {
            this.analyticsReporter = analyticsReporter;
            this.changeUtility = changeUtility;
            this.persistableStateHandler = persistableStateHandler;
            this.cloudResponseAbServerTestDeserializer = cloudResponseAbServerTestDeserializer;
            // Subscribing here means metadata events reach this listener from construction on,
            // with no separate start call.
            cloudResponseEvents.ResponseMetaDataReceived += ResponseMetaDataReceived;
        }

        private void ResponseMetaDataReceived(Hashtable metaData, string endPoint)
        {
            var cloudServerTests = cloudResponseAbServerTestDeserializer.GetAbServerTests(metaData, endPoint);
            // The stored tests are read once, before any new test is added, and this same value is
            // passed to both change checks below.
            var existingReceivedTests = persistableStateHandler.GetReceivedAbServerTests();

            //cloudServerTests will be null for some methods where no AbTest data is sent, 
            //so that the list of received server tests are not overwritten
            if (cloudServerTests != null)
            {
                var newTests = changeUtility.GetNewServerTests(existingReceivedTests, cloudServerTests);
                HandleNewReceivedTests(newTests);
            }

            // This runs even when cloudServerTests is null, passing null and the endpoint to the
            // change utility, which decides what counts as ended in that case.
            var endedTests = changeUtility.GetEndedServerTests(existingReceivedTests, cloudServerTests, endPoint);                        
            HandleEndedReceivedTests(endedTests);
        }
        
        /// <summary>
        /// Each new test is persisted, so later requests to its endpoint carry it through the
        /// metadata provider, and its receipt is reported to analytics.
        /// </summary>
        private void HandleNewReceivedTests(List<AbServerTest> newTests)
        {
            foreach (var test in newTests)
            {
                persistableStateHandler.AddReceivedAbServerTest(test);
                analyticsReporter.ReportAbServerTestReceived(test);
            }
        }

        /// <summary>
        /// Ended tests are only removed from the stored list; no analytics event is sent for them.
        /// </summary>
        private void HandleEndedReceivedTests(List<AbServerTest> endedTests)
        {
            foreach (var test in endedTests)
            {
                persistableStateHandler.RemoveReceivedAbServerTest(test);
            }
        }
    }
}
