/*
 * Extracts server A/B tests from a response metadata hashtable for one endpoint.
 */
using System.Collections;
using System.Collections.Generic;

using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Cloud {
	public interface ICloudResponseAbServerTestDeserializer {
		List<AbServerTest> GetAbServerTests(Hashtable metaData, string endPoint);
	}
}
