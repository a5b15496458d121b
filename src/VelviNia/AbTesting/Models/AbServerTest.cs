/*
 * One server-side AB test as held by the client, with each property bound to a JSON key.
 * EndPointUrl is filled in by the deserializer from the endpoint whose response carried the test.
 * The request metadata provider filters on it so each test is sent back only to that endpoint.
 */
namespace VelviNia.AbTesting.Models
{
    public class AbServerTest
    {
        public AbServerTest()
        {
        }
        [JsonSerializable("groupId")]
        public string AbTestGroupId { get; set; }

        [JsonSerializable("publishId")]
        public string PublishId { get; set; }

        [JsonSerializable("testId")]
        public string AbTestId { get; set; }

        [JsonSerializable("assetBundle")]
        public string AssetBundle { get; set; }

        [JsonSerializable("scheduledFeature")]
        public string ScheduledFeature { get; set; }

        [JsonSerializable("config")]
        public string Config { get; set; }

        [JsonSerializable("endPoint")]
        public string EndPointUrl { get; set; }
    }
}
