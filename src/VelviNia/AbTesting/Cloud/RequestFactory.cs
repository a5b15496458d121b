/*
 * Builds cloud requests for the A/B testing code from four shared dependencies taken in its
 * constructor. Callers then get an ICloudRequest without holding the cloud interface, targeting
 * parameters, persisted state or listener registry themselves.
 */
using System.Collections.Generic;
using VelviNia.AbTesting.Models;
using VelviNia.AbTesting.Persistence;
using VelviNia.SynetroCloud.TargetingParameters;
using UnityEngine;

namespace VelviNia.AbTesting.Cloud
{
    public class RequestFactory : IRequestFactory
    {
        private readonly ICloudInterfaceBase cloudInterfaceBase;
        private readonly ITargetingParameterFactory targetingParameterFactory;
        private readonly IPersistableStateHandler persistableStateHandler;
        private readonly IAbTestListenerRegistry abTestListenerRegistry;

        public RequestFactory(ICloudInterfaceBase cloudInterfaceBase, ITargetingParameterFactory targetingParameterFactory, IPersistableStateHandler persistableStateHandler, IAbTestListenerRegistry abTestListenerRegistry)
        {
            this.cloudInterfaceBase = cloudInterfaceBase;
            this.targetingParameterFactory = targetingParameterFactory;
            this.persistableStateHandler = persistableStateHandler;
            this.abTestListenerRegistry = abTestListenerRegistry;
        }

        /// <summary>
        /// Each call returns a new request that shares these dependencies. A request keeps its own
        /// response, so separate fetches don't overwrite each other's results.
        /// </summary>
        public ICloudRequest<List<AbTest>> GetAbTestsRequest()
        {
            return new GetAbTestsRequest(cloudInterfaceBase, targetingParameterFactory, persistableStateHandler, abTestListenerRegistry);
        }
    }
}
