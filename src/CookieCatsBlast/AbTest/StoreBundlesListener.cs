using VelviNia.AbTesting.Handling;
using VelviNia.AbTesting.Models;

namespace CookieCatsBlast.AbTest
{
    /// <summary>
    /// Takes part in every store-bundles test it receives, and leaves it when it ends.
    /// </summary>
    public class StoreBundlesListener : AbTestListener<StoreBundlesMetaData>
    {
        public StoreBundlesListener(IAbTestModel abTestModel, IAbTestDefinition definition) : base(abTestModel, definition)
        {
        }

        public override void TestReceived(VelviNia.AbTesting.Models.AbTest abTest)
        {
            abTestModel.ActivateTest(abTest);
        }

        public override void TestEnded(VelviNia.AbTesting.Models.AbTest abTest)
        {
            abTestModel.DeactivateTest(abTest);
        }
    }
}
