/*
 * Upload request that runs as a coroutine and exposes an error message and a response whose only
 * member is a ReturnCode.
 */
using System.Collections;
using VelviNia.SynetroCloud;

namespace VelviNia.Analytics.EventVerification.Uploading
{
	public interface IUploadRequest
	{
		string GetErrorMessage();
		IUploadResponse GetResponse();
		IEnumerator Run();
	}

	public interface IUploadResponse
	{
		ReturnCode ResponseCode { get; }
	}
}
