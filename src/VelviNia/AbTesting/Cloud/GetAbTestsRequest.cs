/*
 * Fetches A/B tests from the cloud as a coroutine-driven request. Execute runs GetAbTests, which
 * starts a fresh response, gathers the IDs of tests persisted as active, the test type IDs
 * supported by registered listeners, and the targeting parameters, then yields the cloud call with
 * all of them and that response. GetResult reads the response, so it is meant to be called only
 * after Execute has finished.
 */
using System.Collections;
using System.Collections.Generic;
using Cloud;
using VelviNia.AbTesting.Models;
using VelviNia.AbTesting.Persistence;
using VelviNia.SynetroCloud.TargetingParameters;
using UnityEngine;

namespace VelviNia.AbTesting.Cloud
{
    public class GetAbTestsRequest : CloudRequest<List<AbTest>>
    {
        private readonly ICloudInterfaceBase cloudInterface;
        private readonly ITargetingParameterFactory targetingParameterFactory;
        private readonly IPersistableStateHandler persistableStateHandler;
        private readonly IAbTestListenerRegistry abTestListenerRegistry;

        public GetAbTestsRequest(ICloudInterfaceBase cloudInterface, ITargetingParameterFactory targetingParameterFactory, IPersistableStateHandler persistableStateHandler, IAbTestListenerRegistry abTestListenerRegistry)
        {
            this.cloudInterface = cloudInterface;
            this.targetingParameterFactory = targetingParameterFactory;
            this.persistableStateHandler = persistableStateHandler;
            this.abTestListenerRegistry = abTestListenerRegistry;
        }

        public override IEnumerator Execute()
        {
            yield return GetAbTests();
        }

        private IEnumerator GetAbTests()
        {
            // A new Response on every run keeps a repeated Execute from reading the previous
            // attempt's data.
            response = new Response();
            List<AbTest> activeAbTests = persistableStateHandler.GetActiveTests();
            List<string> activeAbTestIds = GetActiveAbTestIds(activeAbTests);
            List<string> supportedAbTestTypeIds = abTestListenerRegistry.GetSupportedAbTestTypeIds();
            Hashtable targetingParameters = targetingParameterFactory.GetTargetingParameters();
            yield return cloudInterface.GetAbTests(activeAbTestIds, supportedAbTestTypeIds, targetingParameters, response);
        }

        /// <summary>
        /// Copies each test's Id in list order; an empty active list gives an empty ID list rather
        /// than null.
        /// </summary>
        private List<string> GetActiveAbTestIds(List<AbTest> activeAbTests)
        {
            List<string> activeAbTestIds = new List<string>();
            foreach (var abTest in activeAbTests)
            {
                activeAbTestIds.Add(abTest.Id);
            }

            return activeAbTestIds;
        }

        public override List<AbTest> GetResult()
        {
            if (!response.Success)
            {
                // Null, not an empty list, tells the caller the request failed, as opposed to
                // succeeding with no tests.
                return null;
            }

            // The cast expects the "tests" entry to be an ArrayList, so a payload of any other
            // type throws here.
            ArrayList abTestsArrayList = (ArrayList) response.data["tests"];
            return JsonSerializer.ArrayListToGenericList<AbTest>(abTestsArrayList);
        }
    }
}
