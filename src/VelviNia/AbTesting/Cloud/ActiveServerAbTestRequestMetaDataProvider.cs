/*
 * Supplies request metadata under the key "abTests" for two cloud endpoints. The constructor
 * registers the provider with the registry. When asked for a value for an endpoint, it turns each
 * stored server test received from that endpoint into a hashtable of its ids, config, asset bundle
 * and scheduled feature. The stored server tests are the ones CloudMetaDataListener keeps up to
 * date from responses, so requests can report back the server tests the client currently holds for
 * that endpoint.
 */
namespace VelviNia.AbTesting.Cloud
{
    using System.Collections;
    using System.Collections.Generic;

    using VelviNia.AbTesting.Models;
    using VelviNia.AbTesting.Persistence;
    using VelviNia.CallaTec;

    public class ActiveServerAbTestRequestMetaDataProvider : IRequestMetaDataProvider
    {
        private readonly IPersistableStateHandler persistableStateHandler;

        public ActiveServerAbTestRequestMetaDataProvider(IRequestMetaDataProviderRegistry registry,
            IPersistableStateHandler persistableStateHandler)
        {
            this.persistableStateHandler = persistableStateHandler;
            // Registration is the last step of the constructor, so the provider is complete before
            // the registry can reach it, and no separate setup call is needed.
            registry.RegisterProvider(this);
        }


        public string GetMetaDataKey()
        {
            return "abTests";
        }

        public object GetMetaDataValue(string endPoint)
        {
            var activeServerTests = persistableStateHandler.GetReceivedAbServerTests();
            var array = new ArrayList();

            // Builds a new list on every call, so the result is an empty list rather than null
            // when no stored test matches the endpoint.
            foreach (var test in activeServerTests)
            {
                // Tests are matched by exact string equality of the endpoint, which the
                // deserializer set from the endpoint whose response carried the test.
                if (test.EndPointUrl != endPoint)
                    continue;

                var testHashtable = new Hashtable
                          {
                              {"testId", test.AbTestId},
                              {"groupId", test.AbTestGroupId},
                              {"publishId", test.PublishId},
                              {"config", test.Config},
                              {"assetbundle", test.AssetBundle},
                              {"scheduledFeature", test.ScheduledFeature},
                          };
                array.Add(testHashtable);
            }

            return array;
        }

        /// <summary>
        /// These are the endpoints this provider offers metadata for; a test stored for any other
        /// endpoint is never sent back by this provider.
        /// </summary>
        public List<string> GetEndPoints()
        {
            return new List<string>
                   {
                       "/game/v2/scheduled-features/get",
                       "/game/v1/asset-bundles/get",
                   };
        }
    }
}
