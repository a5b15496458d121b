/*
 * Decides whether a stored date string counts as expired.
 */
namespace VelviNia.Analytics.EventVerification.Storage
{
	public interface ICacheControl
	{
		bool IsExpired(string storedDate);
	}
}
