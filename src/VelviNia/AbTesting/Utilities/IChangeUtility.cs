/*
 * Compares stored tests with tests from the cloud to find new and ended ones, for both AbTest and
 * AbServerTest. Finding ended server tests also takes an endpoint.
 */
using System.Collections.Generic;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Utilities 
{
	public interface IChangeUtility 
	{
		List<AbTest> GetNewTests(List<AbTest> activeTests, List<AbTest> cloudTests);
		List<AbTest> GetEndedTests(List<AbTest> activeTests, List<AbTest> cloudTests);
		List<AbServerTest> GetNewServerTests(List<AbServerTest> activeTests, List<AbServerTest> cloudTests);
		List<AbServerTest> GetEndedServerTests(List<AbServerTest> activeTests, List<AbServerTest> cloudTests, string endPoint);
	}
}
