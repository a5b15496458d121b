/*
 * Gives today's date as a string for storage.
 */
namespace VelviNia.Analytics.EventVerification.Storage.Date
{
	public interface IStorageDate
	{
		string Today();
	}
}
