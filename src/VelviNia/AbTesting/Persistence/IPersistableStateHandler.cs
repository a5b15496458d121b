/*
 * Stored A/B test state kept as three lists: active tests, received tests and received server
 * tests. Each list can be read whole and changed one entry at a time through matching add and
 * remove calls.
 */
using System.Collections.Generic;

using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Persistence
{
    public interface IPersistableStateHandler {
        List<AbTest> GetActiveTests();
        List<AbTest> GetReceivedTests();
        List<AbServerTest> GetReceivedAbServerTests();
        void AddActivatedAbTest(AbTest abTest);
        void RemoveActiveAbTest(AbTest abTest);
        void AddReceivedAbTest(AbTest abTest);
        void RemoveReceivedAbTest(AbTest abTest);
        void AddReceivedAbServerTest(AbServerTest abServerTest);
        void RemoveReceivedAbServerTest(AbServerTest abServerTest);
    }
}
