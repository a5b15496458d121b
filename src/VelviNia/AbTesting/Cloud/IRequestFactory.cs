/*
 * Creates the cloud request whose result is a list of A/B tests.
 */
using System.Collections.Generic;
using VelviNia.AbTesting.Models;

namespace VelviNia.AbTesting.Cloud 
{
	public interface IRequestFactory
	{
		ICloudRequest<List<AbTest>> GetAbTestsRequest();
	}
}
