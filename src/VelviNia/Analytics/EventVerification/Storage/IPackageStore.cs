/*
 * Package store: add a batch, remove one package, list all packages, check whether the store is
 * empty, and Load.
 */
using System.Collections.Generic;

using VelviNia.Analytics.EventVerification.Packaging;

namespace VelviNia.Analytics.EventVerification.Storage
{
	public interface IPackageStore
	{
		void Add(List<EventCountPackage> packagedEvents);
		void Remove(EventCountPackage package);
		List<EventCountPackage> GetPackages();
		bool IsEmpty();
		void Load();
	}
}
