using System.Collections.Generic;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Utilities
{
    /// <summary>
    /// Client tests match on Id, server tests on test id and endpoint. Every method returns a new
    /// list.
    /// </summary>
    public class ChangeUtility : IChangeUtility
    {
        /// <summary>
        /// The cloud tests that are not active, in the cloud's order.
        /// </summary>
        public List<AbTest> GetNewTests(List<AbTest> activeTests, List<AbTest> cloudTests)
        {
            return cloudTests.FindAll(test => !activeTests.Exists(active => active.Id == test.Id));
        }

        /// <summary>
        /// The stored tests that the cloud no longer sends.
        /// </summary>
        public List<AbTest> GetEndedTests(List<AbTest> activeTests, List<AbTest> cloudTests)
        {
            return activeTests.FindAll(active => !cloudTests.Exists(test => test.Id == active.Id));
        }

        /// <summary>
        /// The cloud server tests not stored yet.
        /// </summary>
        public List<AbServerTest> GetNewServerTests(List<AbServerTest> activeTests, List<AbServerTest> cloudTests)
        {
            return cloudTests.FindAll(test => !activeTests.Exists(active => IsSame(active, test)));
        }

        /// <summary>
        /// The stored server tests of endPoint that the cloud no longer sends; none when the
        /// response carried no server tests (cloudTests null).
        /// </summary>
        public List<AbServerTest> GetEndedServerTests(List<AbServerTest> activeTests, List<AbServerTest> cloudTests, string endPoint)
        {
            if (cloudTests == null)
            {
                return new List<AbServerTest>();
            }
            return activeTests.FindAll(active => active.EndPointUrl == endPoint && !cloudTests.Exists(test => IsSame(active, test)));
        }

        private static bool IsSame(AbServerTest a, AbServerTest b)
        {
            return a.AbTestId == b.AbTestId && a.EndPointUrl == b.EndPointUrl;
        }
    }
}
