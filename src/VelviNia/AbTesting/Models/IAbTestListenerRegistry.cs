using System.Collections.Generic;
using VelviNia.AbTesting.Handling;

namespace VelviNia.AbTesting.Models
{
    /// <summary>
    /// Responsible for the dispatching of Tests to listeners.
    /// </summary>
    public interface IAbTestListenerRegistry
    {
        void RegisterAbTestResponder(IAbTestListener abTestListener);
        /// <summary>
        /// Picks the listener whose definition matches the test's type.
        /// </summary>
        IAbTestListener FindResponderForTest(AbTest abTest);
        List<string> GetSupportedAbTestTypeIds();
        /// <summary>
        /// Chooses the test for a handler from the given list.
        /// </summary>
        AbTest GetTestForHandler(IAbTestListener abTestListener, List<AbTest> abTests);
    }
}
