/*
 * Serializable store of the three lists the AB test code keeps: tests received but not yet
 * activated, activated tests, and server tests taken from cloud responses. Each list is bound to
 * its own JSON key with its element type.
 */
namespace VelviNia.AbTesting.Persistence
{
    using System.Collections.Generic;
    using VelviNia.AbTesting.Models;

    public class PersistableState
    {
        public PersistableState()
        {
            // All three lists are created here, so a new state starts with empty lists rather than
            // null.
            ReceivedTests = new List<AbTest>();
            ActivatedTests = new List<AbTest>();
            ReceivedServerTests = new List<AbServerTest>();
        }

        [JsonSerializable("ReceivedTests", typeof(AbTest))]
        public List<AbTest> ReceivedTests { get; set; }
        
        [JsonSerializable("ActivatedTests", typeof(AbTest))]
        public List<AbTest> ActivatedTests { get; set; }
        
        [JsonSerializable("ReceivedServerTests", typeof(AbServerTest))]
        public List<AbServerTest> ReceivedServerTests { get; set; }
    }
}
