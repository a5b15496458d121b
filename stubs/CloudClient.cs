// Stand-in for the cloud backend and its client SDK: no server is called; each request is answered
// from a JSON data file that the host names (CloudClient.DataFile), read again on every request:
//   { "tests": [ client tests, as GetAbTests returns them ],
//     "serverTests": { "<endpoint path>": [ server tests, sent back as "abTests" response metadata ] } }
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cloud;
using VelviNia.CallaTec;

public class CloudClient : ICloudInterfaceBase, ICloudResponseEvents, IRequestMetaDataProviderRegistry
{
    public const string AbTestsEndPoint = "/game/v1/ab-tests/get";

    /// <summary>
    /// The JSON data file that answers the requests; with no readable file every request fails.
    /// </summary>
    public static string DataFile;

    private readonly List<IRequestMetaDataProvider> providers = new List<IRequestMetaDataProvider>();

    public event Action<Hashtable, string> ResponseMetaDataReceived;

    /// <summary>
    /// The metadata that the last request carried.
    /// </summary>
    public Hashtable LastRequestMetaData { get; private set; }

    public void RegisterProvider(IRequestMetaDataProvider provider)
    {
        providers.Add(provider);
    }

    public IEnumerator GetAbTests(List<string> activeAbTestIds, List<string> supportedAbTestTypeIds, Hashtable targetingParameters, Response response)
    {
        Hashtable file = Send(AbTestsEndPoint, response);
        if (file != null)
        {
            response.data["tests"] = file["tests"] ?? new ArrayList();
        }
        yield break;
    }

    /// <summary>
    /// A request to endPoint that returns nothing but its response metadata.
    /// </summary>
    public IEnumerator Request(string endPoint, Response response)
    {
        Send(endPoint, response);
        yield break;
    }

    private Hashtable Send(string endPoint, Response response)
    {
        LastRequestMetaData = new Hashtable();
        foreach (IRequestMetaDataProvider provider in providers)
        {
            if (provider.GetEndPoints().Contains(endPoint))
            {
                LastRequestMetaData[provider.GetMetaDataKey()] = provider.GetMetaDataValue(endPoint);
            }
        }
        Hashtable file = DataFile != null && File.Exists(DataFile) ? File.ReadAllText(DataFile).hashtableFromJson() : null;
        response.Success = file != null;
        if (file == null)
        {
            return null;
        }
        Hashtable metaData = new Hashtable();
        Hashtable serverTests = file["serverTests"] as Hashtable;
        if (serverTests != null && serverTests.ContainsKey(endPoint))
        {
            metaData["abTests"] = serverTests[endPoint];
        }
        if (ResponseMetaDataReceived != null)
        {
            ResponseMetaDataReceived(metaData, endPoint);
        }
        return file;
    }
}
