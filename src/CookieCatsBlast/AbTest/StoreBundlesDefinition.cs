/*
 * Supplies the A/B-testing module with the store-bundles test's name, fixed version and conversion
 * text, with StoreBundlesMetaData as the shape of its data.
 */
using VelviNia.AbTesting.Handling;
using VelviNia.AbTesting.Utilities;

namespace CookieCatsBlast.AbTest
{
    /// <summary>
    /// The store-bundles test: whether the shop shows its bundles view.
    /// </summary>
    public class StoreBundlesDefinition : AbTestDefinition<StoreBundlesMetaData>
    {
        public StoreBundlesDefinition(IMetaDataDefinitionGenerator definitionGenerator) : base(definitionGenerator)
        {
        }

        public override int GetVersion()
        {
            return 1;
        }

        public override string GetDisplayName()
        {
            return "Store Bundles";
        }

        public override string GetConversionDescription()
        {
            return "Bought an item in the store";
        }
    }
}
