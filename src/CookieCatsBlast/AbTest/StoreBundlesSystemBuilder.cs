/*
 * Builds a store-bundles system. A new metadata generator feeds the definition, the definition and
 * the model feed the listener, and the analytics reuses that listener.
 */
using VelviNia.Analytics.Interfaces;
using VelviNia.AbTesting.Models;
using VelviNia.AbTesting.Utilities;

namespace CookieCatsBlast.AbTest
{
    public static class StoreBundlesSystemBuilder
    {
        public static StoreBundlesSystem Build(IAbTestModel abTestModel, IAnalytics analytics)
        {
            var metaDataDefinitionGenerator = new MetaDataDefinitionGenerator();

            var definition = new StoreBundlesDefinition(metaDataDefinitionGenerator);
            var listener = new StoreBundlesListener(abTestModel, definition);
            // Passing the same listener here means logged events carry the test that the model
            // assigns to it.
            var logger = new StoreBundlesAnalytics(analytics, abTestModel, listener);

            return new StoreBundlesSystem(listener, logger);
        }
    }
}
