/*
 * Supplies request metadata under the key abTests, listing the tests that the persisted state
 * reports as active on the client or received from the server. The constructor registers the
 * instance with the given registry. GetMetaDataValue builds a fresh ArrayList on each call and
 * ignores its endpoint argument. Each active client test becomes a Hashtable with testId, groupId
 * and publishId, and each received server test adds config, assetbundle and scheduledFeature.
 * GetEndPoints names the single endpoint path this provider declares.
 */
using System.Collections;
using System.Collections.Generic;
using VelviNia.AbTesting.Models;
using VelviNia.CallaTec;
using VelviNia.AbTesting.Persistence;

namespace VelviNia.AbTesting.Cloud
{
    public class ActiveAnyAbTestRequestMetaDataProvider : IRequestMetaDataProvider
    {
        private readonly IPersistableStateHandler persistableStateHandler;

        public ActiveAnyAbTestRequestMetaDataProvider(
            IRequestMetaDataProviderRegistry registry,
            IPersistableStateHandler persistableStateHandler)
        {
            this.persistableStateHandler = persistableStateHandler;
            // The state handler is assigned before registration, so the handler is already set if
            // the registry calls back at once.
            registry.RegisterProvider(this);
        }

        public string GetMetaDataKey()
        {
            return "abTests";
        }

        public object GetMetaDataValue(string endPoint)
        {
            // Client tests come before server tests; when there are none of either, the result is
            // an empty list rather than null.
            ArrayList arrayList = new ArrayList();
            AddClientTests(arrayList);
            AddServerTests(arrayList);

            return arrayList;
        }

        private void AddClientTests(ArrayList arrayList)
        {
            List<AbTest> activeTests = persistableStateHandler.GetActiveTests();
            foreach (var activeTest in activeTests)
            {
                Hashtable testHashtable = new Hashtable
                {
                    {"testId", activeTest.Id},
                    {"groupId", activeTest.Group.Id},
                    {"publishId", activeTest.PublishId}
                };
                arrayList.Add(testHashtable);
            }
        }

        private void AddServerTests(ArrayList arrayList)
        {
            List<AbServerTest> receivedAbServerTests = persistableStateHandler.GetReceivedAbServerTests();
            foreach (var receivedAbServerTest in receivedAbServerTests)
            {
                // Uses the same three key names as client entries, so consumers can read both
                // kinds alike, and adds the server-only ids.
                Hashtable testHashtable = new Hashtable
                {
                    {"testId", receivedAbServerTest.AbTestId},
                    {"groupId", receivedAbServerTest.AbTestGroupId},
                    {"publishId", receivedAbServerTest.PublishId},
                    {"config", receivedAbServerTest.Config},
                    {"assetbundle", receivedAbServerTest.AssetBundle},
                    {"scheduledFeature", receivedAbServerTest.ScheduledFeature}
                };
                arrayList.Add(testHashtable);
            }
        }

        public List<string> GetEndPoints()
        {
            return new List<string>
            {
                "/game/v1/user-support-conversations/submit"
            };
        }
    }
}
