/*
 * A/B test model: registers listeners, refreshes tests as a coroutine, activates and deactivates
 * tests, finds the test for a listener and reports conversions.
 */
using System.Collections;
using VelviNia.AbTesting.Handling;

namespace VelviNia.AbTesting.Models 
{
	public interface IAbTestModel 
	{
		void RegisterAbTestResponder(IAbTestListener abTestListener);
		IEnumerator RefreshAbTests();
		void DeactivateTest(AbTest abTest);
		void ActivateTest(AbTest abTest);
		AbTest GetTestForResponder(IAbTestListener abTestListener);
		void ReportTestConversionEvent(AbTest abTest, IAbTestListener listener);
	}
}
