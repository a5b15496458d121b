/*
 * A client-side AB test as received from the server and persisted, together with its assigned
 * group. DefinitionHash is compared with listener type ids to find the responder, and
 * DefinitionVersion is compared with the definition's version. The group says whether this client
 * is in the control group and carries the config that listeners convert into their metadata type.
 */
namespace VelviNia.AbTesting.Models
{
    using System.Collections;

    public class AbTest
    {

        public AbTest()
        {
            // A group is created here, so a newly built AbTest has a non-null Group before any
            // data is filled in.
            Group = new GroupData();
        }


        [JsonSerializable("_id")]
        public string Id { get; set; }


        [JsonSerializable("publishId")]
        public string PublishId { get; set; }


        [JsonSerializable("definitionVersion")]
        public int DefinitionVersion { get; set; }


        [JsonSerializable("definitionHash")]
        public string DefinitionHash { get; set; }


        [JsonSerializable("group")]
        public GroupData Group { get; set; }


        public override string ToString()
        {
            // Adding a Type to a string uses the type's full name, giving for example
            // "VelviNia.AbTesting.Models.AbTest-id-42".
            return typeof(AbTest) + "-id-" + Id;
        }
        

        public class GroupData
        {
            public GroupData()
            {
            }

            [JsonSerializable("_id")]
            public string Id { get; set; }


            [JsonSerializable("control")]
            public bool IsControlGroup { get; set; }


            [JsonSerializable("config")]
            public Hashtable MetaData { get; set; }
        }
    }
}
