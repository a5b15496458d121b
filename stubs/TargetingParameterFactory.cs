// Stand-in for the cloud SDK's targeting parameters (what it tells the server about the device).
using System;
using System.Collections;
using System.Globalization;
using VelviNia.SynetroCloud.TargetingParameters;

public class TargetingParameterFactory : ITargetingParameterFactory
{
    public Hashtable GetTargetingParameters()
    {
        return new Hashtable
        {
            { "platform", Environment.OSVersion.Platform.ToString() },
            { "language", CultureInfo.CurrentCulture.Name }
        };
    }
}
