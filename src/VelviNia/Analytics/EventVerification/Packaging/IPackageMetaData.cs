/*
 * Supplies platform and user id strings.
 */
namespace VelviNia.Analytics.EventVerification.Packaging {
	public interface IPackageMetaData {
		string GetPlatform();
		string GetUserId();
	}
}
