/*
 * A/B test metadata for one test group, holding a single boolean read and written under the JSON
 * key "StoreBundlesEnabled".
 */
using ConfigSchema;
using VelviNia.AbTesting.Handling;

namespace CookieCatsBlast.AbTest
{
    public class StoreBundlesMetaData : AbTestMetaData
    {
        public StoreBundlesMetaData()
        {
        }
        
        [JsonSerializable("StoreBundlesEnabled", null)]
        [Description("Are the store bundles enabled for this group?")]
        public bool StoreBundlesEnabled { get; set; }
        
    }
}
