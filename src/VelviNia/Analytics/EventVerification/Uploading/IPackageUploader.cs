/*
 * Uploads a list of event count packages, raises a PackageUploaded event carrying a package, and
 * reports whether an upload is in progress.
 */
using System.Collections.Generic;

using Core.Base.Extensions;

using VelviNia.Analytics.EventVerification.Packaging;

using Facebook.Unity;

namespace VelviNia.Analytics.EventVerification.Uploading
{
	public interface IPackageUploader
	{
		event System.Action<EventCountPackage> PackageUploaded;
		void UpLoadPackages(List<EventCountPackage> packages);
		bool IsUploading();
	}
}
