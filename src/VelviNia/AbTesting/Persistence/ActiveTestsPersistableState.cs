/*
 * Persisted settings record of active AB tests, each stored as an instance id and a group id under
 * the provider key "atps". MergeFromOther has an empty body, so merging two saved states leaves
 * this instance unchanged.
 */
namespace VelviNia.AbTesting.Persistence
{
    using System.Collections.Generic;
    using Synetro;

    [SettingsProvider("atps")]
    public class ActiveTestsPersistableState : IPersistableState<ActiveTestsPersistableState>
    {
        public ActiveTestsPersistableState()
        {
            // The list is created here, so a new state has an empty list rather than null.
            ActiveTests = new List<PersistedActiveAbTest>();
        }

        [JsonSerializable("ActiveTests", typeof(PersistedActiveAbTest))]
        public List<PersistedActiveAbTest> ActiveTests { get; set; }


        public void MergeFromOther(ActiveTestsPersistableState newest, ActiveTestsPersistableState last)
        {
        }

        public class PersistedActiveAbTest
        {
            public PersistedActiveAbTest()
            {
            }
            
                [JsonSerializable("InstanceId")]
                public string InstanceId { get; set; }


                [JsonSerializable("GroupId")]
                public string GroupId { get; set; }
            

        }
    }
}
