/*
 * Turns raw event counts keyed by string into a list of packages.
 */
using System.Collections.Generic;

namespace VelviNia.Analytics.EventVerification.Packaging {
	public interface IPackageCreator {
		List<EventCountPackage> Create (Dictionary<string, int> rawCounts);
	}
}
