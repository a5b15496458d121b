/*
 * Coordinates AB tests between the server, persisted state, analytics and the registered
 * listeners. RefreshAbTests is a coroutine: it first drops stored active tests that no listener
 * supports at their stored version, then fetches tests from the server. If a result arrives, it
 * removes duplicate ids and compares the tests with the stored active and received tests through
 * the change utility. New tests are recorded as received and then either activated directly
 * (control group) or handed to their listener. Tests no longer sent are removed from the received
 * list and, if active, ended. Listeners call back for their active test, conversion reports and
 * activation.
 */
namespace VelviNia.AbTesting.Models
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics;

    using VelviNia.AbTesting.Analytics;
    using VelviNia.AbTesting.Cloud;
    using VelviNia.AbTesting.Handling;
    using VelviNia.AbTesting.Persistence;
    using VelviNia.AbTesting.Utilities;
    using UnityEngine;

    public class AbTestModel : IAbTestModel
    {
        private readonly IPersistableStateHandler persistableStateHandler;
        private readonly IRequestFactory requestFactory;
        private readonly IChangeUtility changeUtility;
        private readonly IAnalyticsReporter analyticsReporter;
        private readonly IAbTestListenerRegistry abTestListenerRegistry;

        public AbTestModel(IPersistableStateHandler persistableStateHandler, 
            IRequestFactory requestFactory,
            IChangeUtility changeUtility,
            IAnalyticsReporter analyticsReporter,
            IAbTestListenerRegistry abTestListenerRegistry)
        {
            this.persistableStateHandler = persistableStateHandler;
            this.requestFactory = requestFactory;
            this.changeUtility = changeUtility;
            this.analyticsReporter = analyticsReporter;
            this.abTestListenerRegistry = abTestListenerRegistry;
        }

        #region PUBLIC API methods
        public void RegisterAbTestResponder(IAbTestListener abTestListener)
        {
            abTestListenerRegistry.RegisterAbTestResponder(abTestListener);
        }

        /// <summary>
        /// Must be run by a coroutine runner, since it yields while the request executes;
        /// ModelRefresher runs it on a Fiber.
        /// </summary>
        public IEnumerator RefreshAbTests()
        {
            // This runs before the request, so unsupported stored tests are dropped even when the
            // request then fails.
            RemoveUnsupportedTests();

            var abTestsRequest = requestFactory.GetAbTestsRequest();
            yield return abTestsRequest.Execute();

            var abTests = abTestsRequest.GetResult();
            // A null result leaves the stored tests untouched. An empty list is still passed on to
            // change detection.
            if (abTests == null)
            {
                yield break;
            }

            HandleNewAbTestData(abTests);
        }

        /// <summary>
        /// An active test is removed and reported when no listener matches its hash, or when its
        /// stored DefinitionVersion differs from the listener definition's version. For example, a
        /// test stored with version 2, whose definition now returns 3, is removed.
        /// </summary>
        private void RemoveUnsupportedTests()
        {
            var activeTests = persistableStateHandler.GetActiveTests();
            foreach (var activeTest in activeTests)
            {
                var responder = abTestListenerRegistry.FindResponderForTest(activeTest);
                if (responder == null)
                {
                    persistableStateHandler.RemoveActiveAbTest(activeTest);
                    analyticsReporter.ReportAbTestDeactivatedNoLongerSupported(activeTest);
                    continue;
                }

                var activeTestVersion = activeTest.DefinitionVersion;
                var supportedVersion = responder.GetAbTestDefinition().GetVersion();
                if (activeTestVersion == supportedVersion)
                {
                    continue;
                }

                persistableStateHandler.RemoveActiveAbTest(activeTest);
                analyticsReporter.ReportAbTestDeactivatedNoLongerSupported(activeTest);
            }
        }

        /// <summary>
        /// Method for handling the test received from the server
        /// Determine if the tests list contains any new tests and
        /// notifies the receiving responder on the new changes
        /// </summary>
        /// <param name="tests"></param>
        private void HandleNewAbTestData(List<AbTest> tests)
        {
            // Duplicates are removed first, so a repeated id cannot be handled as two separate
            // tests below.
            var abTests = RemoveDuplicateTests(tests);
            
            var activeTests = persistableStateHandler.GetActiveTests();
            var receivedTests = persistableStateHandler.GetReceivedTests();

            // New tests are found against the active tests, not the received ones;
            // NotifyAboutNewAbTest checks the received list itself, so an already received test is
            // not stored or reported again.
            var newTests = changeUtility.GetNewTests(activeTests, abTests);
            NotifyAboutNewTests(newTests);

            var endedReceivedTests = changeUtility.GetEndedTests(receivedTests, abTests);
            NotifyAboutEndedReceivedTests(endedReceivedTests);

            // The same server list is compared twice. Ended received tests are only dropped from
            // storage, while ended active tests go to their listener or are deactivated.
            var endedActiveTests = changeUtility.GetEndedTests(activeTests, abTests);
            NotifyAboutEndedActiveTests(endedActiveTests);
        }

        /// <summary>
        /// Keeps the first occurrence of each id, in order, and reports each later copy as a client
        /// error carrying the test's JSON. For example, ids A, B, A keep A and B and report one
        /// error for the second A.
        /// </summary>
        private List<AbTest> RemoveDuplicateTests(List<AbTest> tests)
        {
            var nonDuplicatedTests = new List<AbTest>();

            var ids = new List<string>();
            foreach (var abTest in tests)
            {
                if (!ids.Contains(abTest.Id))
                {
                    ids.Add(abTest.Id);
                    nonDuplicatedTests.Add(abTest);
                }
                else
                {
                    var errorEvent = new ClientErrorEvent("ReceivedDuplicateAbTestFromServer",
                        new StackTrace(false).ToString(), null, abTest.Id,
                        MiniJsonExtensions.toJson(JsonSerializer.ObjectToHashtable(abTest)), null, null, null, null);
                    analyticsReporter.ReportClientErrorEvent(errorEvent);
                }
            }

            return nonDuplicatedTests;
        }

        #endregion

        #region PRIVATE methods
        private void NotifyAboutNewTests(List<AbTest> newAbTests)
        {
            foreach (var test in newAbTests)
            {
                NotifyAboutNewAbTest(test);
            }
        }

        /// <summary>
        /// The test is stored as received first. Control-group tests are then activated here
        /// without any listener call, and ActivateTest finds them received and moves them out of
        /// the received list. Other tests go to the listener matched by hash. If there is no
        /// listener, a client error is reported and the test stays only in the received list.
        /// </summary>
        private void NotifyAboutNewAbTest(AbTest abTest)
        {
            if (!TestWasAlreadyReceived(abTest))
            {
                analyticsReporter.ReportAbTestReceived(abTest);
                persistableStateHandler.AddReceivedAbTest(abTest);
            }

            if (abTest.Group.IsControlGroup)
            {
                ActivateTest(abTest);
                return;
            }

            var responder = abTestListenerRegistry.FindResponderForTest(abTest);

            if (responder == null)
            {
                var errorEvent = new ClientErrorEvent("TestReceivedForNonSupportedResponder",
                    new StackTrace(false).ToString(), null, abTest.Id,
                    MiniJsonExtensions.toPrettyJson(JsonSerializer.ObjectToHashtable(abTest)), null, null,
                    null, null);
                analyticsReporter.ReportClientErrorEvent(errorEvent);
                return;
            }

            // Non-control tests are only handed to the listener here; this method does not
            // activate them.
            responder.TestReceived(abTest);
        }

        /// <summary>
        /// Matches by Id only, reading the persisted received tests on each call.
        /// </summary>
        private bool TestWasAlreadyReceived(AbTest abTest)
        {
            var receivedTests = persistableStateHandler.GetReceivedTests();
            foreach (var receivedAbTest in receivedTests)
            {
                if (abTest.Id == receivedAbTest.Id)
                {
                    return true;
                }
            }
            return false;
        }

        private void NotifyAboutEndedReceivedTests(List<AbTest> endedReceivedTests)
        {
            foreach (var test in endedReceivedTests)
            {
                NotifyAboutEndedReceivedTest(test);
            }
        }

        /// <summary>
        /// The test is only dropped from the received list; no analytics event or listener call
        /// follows.
        /// </summary>
        private void NotifyAboutEndedReceivedTest(AbTest abTest)
        {
            persistableStateHandler.RemoveReceivedAbTest(abTest);
        }

        private void NotifyAboutEndedActiveTests(List<AbTest> endedAbTests)
        {
            foreach (var test in endedAbTests)
            {
                NotifyAboutEndedActiveTest(test);
            }
        }

        /// <summary>
        /// Control-group tests are deactivated directly. Other tests are passed to their listener
        /// by hash. RemoveUnsupportedTests, earlier in the same refresh, has already dropped active
        /// tests without a matching listener.
        /// </summary>
        private void NotifyAboutEndedActiveTest(AbTest abTest)
        {
            if (abTest.Group.IsControlGroup)
            {
                DeactivateTest(abTest);
                return;
            }
            var responder = abTestListenerRegistry.FindResponderForTest(abTest);

            // The listener's IsTestActive checks whether any active test matches its type id, not
            // this test's id specifically.
            if (!responder.IsTestActive())
            {
                return;
            }
            responder.TestEnded(abTest);
        }
        #endregion
        #region Methods called by AbTests
        /// <summary>
        /// Returns the first active test whose DefinitionHash equals the listener's type id, or
        /// null.
        /// </summary>
        public AbTest GetTestForResponder(IAbTestListener abTestListener)
        {
            var activeTests = persistableStateHandler.GetActiveTests();
            return abTestListenerRegistry.GetTestForHandler(abTestListener, activeTests);
        }

        public void ReportTestConversionEvent(AbTest abTest, IAbTestListener listener)
        {
            var conversionDescription = listener.GetAbTestDefinition().GetConversionDescription();
            analyticsReporter.ReportAbTestConversion(abTest, conversionDescription);
        }        
        #endregion

        /// <summary>
        /// Throws if an active test with the same id exists. Otherwise it stores and reports the
        /// activation, then removes the test from the received list. Activating a test that was
        /// never received still succeeds but reports an "activatedNonReceivedTest" client error.
        /// </summary>
        public void ActivateTest(AbTest abTest)
        {
            if (IsTestActive(abTest))
            {
                throw  new System.Exception(string.Format("Trying to activate test {0} which is already activated!", abTest.Id));
            }

            persistableStateHandler.AddActivatedAbTest(abTest);
            analyticsReporter.ReportAbTestActivated(abTest);

            if (TestWasAlreadyReceived(abTest))
            {
                persistableStateHandler.RemoveReceivedAbTest(abTest);
            }
            else 
            {
                var errorEvent = new ClientErrorEvent("activatedNonReceivedTest", new StackTrace(false).ToString(), null,
                    abTest.Id,
                    MiniJsonExtensions.toPrettyJson(JsonSerializer.ObjectToHashtable(abTest)), null, null, null, null);
                analyticsReporter.ReportClientErrorEvent(errorEvent);
            }
        }

        /// <summary>
        /// Throws unless an active test with the same id exists. It removes and reports the test,
        /// and does not put it back in the received list.
        /// </summary>
        public void DeactivateTest(AbTest abTest)
        {
            if (!IsTestActive(abTest))
            {
                throw new System.Exception(string.Format("Trying to deactivate test {0} which is not active!", abTest.Id));
            }
            persistableStateHandler.RemoveActiveAbTest(abTest);
            analyticsReporter.ReportAbTestDeactivated(abTest);
        }

        /// <summary>
        /// Matches by Id only, ignoring group and hash.
        /// </summary>
        private bool IsTestActive(AbTest abTest)
        {
            var tests = persistableStateHandler.GetActiveTests();
            return tests.Find((test => test.Id == abTest.Id)) != null;
        }
    }
}
