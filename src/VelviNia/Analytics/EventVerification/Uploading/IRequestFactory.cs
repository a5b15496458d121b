/*
 * Builds an upload request for one package and can fail over to the next collector.
 */
using VelviNia.Analytics.EventVerification.Packaging;

namespace VelviNia.Analytics.EventVerification.Uploading
{
	public interface IRequestFactory
	{
		IUploadRequest CreateRequest(EventCountPackage package);
		void FailoverToNextCollector();
	}
}
