using System.Collections;

namespace VelviNia.SynetroCloud.TargetingParameters
{
    public interface ITargetingParameterFactory
    {
        /// <summary>
        /// What the server may pick tests by (device, platform, language...).
        /// </summary>
        Hashtable GetTargetingParameters();
    }
}
