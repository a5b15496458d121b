namespace VelviNia.Analytics.CollectorLoadBalancing
{
	/// <summary>
	/// Responsible for returning the active collector url at the given moment and switching the active collector when clients fails.
	/// </summary>
	public interface ICollectorLoadBalancer
	{
		string ActiveCollector();
		void ResetActiveCollector();
		/// <summary>
		/// Switches ActiveCollector to the next collector after a client failure.
		/// </summary>
		void FailoverToNextCollector();
	}
}
