/*
 * Generic cloud request: an Execute coroutine, with accessors for the response, the typed result
 * and a validity check.
 */
using System.Collections;

using VelviNia.SynetroCloud;

using Cloud;

namespace VelviNia.AbTesting.Cloud
{
    public interface ICloudRequest<T>
    {
        IEnumerator Execute();
        ICloudResponse GetResponse();
        T GetResult();
        bool IsValid( Response r );
    }
}
