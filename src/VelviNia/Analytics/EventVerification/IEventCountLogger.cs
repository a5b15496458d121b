namespace VelviNia.Analytics.EventVerification
{
	/// <summary>
	/// Log the count of events for a given schema.
	/// </summary>
	public interface IEventCountLogger
	{
		/// <summary>
		/// The timestamp is Unix time as a double; schemaHash groups counts per schema.
		/// </summary>
		void LogEvent(string schemaHash, string eventName, double unixTimestamp);
	}
}
