using System.Collections;
using VelviNia.SynetroCloud;

namespace Cloud
{
    /// <summary>
    /// A cloud call's answer: whether it succeeded, and the data it returned.
    /// </summary>
    public class Response : ICloudResponse
    {
        public Hashtable data;

        public Response()
        {
            data = new Hashtable();
        }

        public bool Success { get; set; }
    }
}
