namespace VelviNia.AbTesting.Cloud
{
    using System.Collections;
    using System.Collections.Generic;

    using VelviNia.AbTesting.Models;


    public class CloudResponseAbServerTestDeserializer : ICloudResponseAbServerTestDeserializer
    {
        /// <summary>
        /// With no "abTests" key this returns null, so the listener keeps the stored tests.
        /// </summary>
        public List<AbServerTest> GetAbServerTests(Hashtable metaData, string endPoint)
        {
            if (!metaData.ContainsKey("abTests"))
                return null;

            var abServerTests = JsonSerializer.ArrayListToGenericList<AbServerTest>((ArrayList)metaData["abTests"]);

            foreach (var abServerTest in abServerTests)
            {
                // The endpoint is set on the client, since it is used to match each test to its
                // endpoint when removing ended tests and when building outgoing request metadata.
                abServerTest.EndPointUrl = endPoint;
            }

            return abServerTests;
        }
    }
}
