using System.Collections.Generic;

namespace VelviNia.CallaTec
{
    /// <summary>
    /// Adds one metadata entry to the cloud requests sent to its endpoints.
    /// </summary>
    public interface IRequestMetaDataProvider
    {
        string GetMetaDataKey();
        object GetMetaDataValue(string endPoint);
        List<string> GetEndPoints();
    }
}
