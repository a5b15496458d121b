using System.Collections;
using VelviNia.AbTesting.Cloud;
using VelviNia.SynetroCloud;

namespace Cloud
{
    /// <summary>
    /// A cloud call: Execute, run as a coroutine, fills response; GetResult reads it afterwards.
    /// </summary>
    public abstract class CloudRequest<T> : ICloudRequest<T>
    {
        protected Response response;

        public abstract IEnumerator Execute();

        public abstract T GetResult();

        public ICloudResponse GetResponse()
        {
            return response;
        }

        public bool IsValid(Response r)
        {
            return r != null && r.Success;
        }
    }
}
