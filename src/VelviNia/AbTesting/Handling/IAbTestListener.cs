using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Handling
{
    /// <summary>
    /// Implementors of this interface will be invoked depending on change in the set of AbTestes.
    /// </summary>
    public interface IAbTestListener
    {
        /// <summary>
        /// Trigger when AbTest is first received from the cloud.
        /// </summary>
        /// <param name="abTest">A/B-Test received.</param>
        void TestReceived(AbTest abTest);

        /// <summary>
        /// Trigger when AbTest has ended.
        /// Will also be trigger when AbTest had never received end from cloud.
        /// E.g. Rules no longer fit (version has changed).
        /// </summary>
        /// <param name="abTest">A/B-Test Past.</param>
        void TestEnded(AbTest abTest);

        /// <summary>
        /// Provides the unique type definition of an AbTest.
        /// The definition is used so that different listeners can be invoked based on the different test types.
        /// </summary>
        /// <returns>Unique AbTest</returns>
        IAbTestDefinition GetAbTestDefinition();

        /// <summary>
        /// Filter placed on the AbTestes, to indication if currently active test should be filtered out.
        /// </summary>
        bool IsTestActive();
    }
}
