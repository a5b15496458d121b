using System;
using System.Collections;

namespace VelviNia.CallaTec
{
    public interface ICloudResponseEvents
    {
        /// <summary>
        /// Raised after each cloud response with its metadata (never null) and the endpoint's
        /// path.
        /// </summary>
        event Action<Hashtable, string> ResponseMetaDataReceived;
    }
}
