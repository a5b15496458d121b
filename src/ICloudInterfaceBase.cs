using System.Collections;
using System.Collections.Generic;
using Cloud;

/// <summary>
/// The cloud backend's calls the game makes; each fills the given response.
/// </summary>
public interface ICloudInterfaceBase
{
    /// <summary>
    /// Fills response.data["tests"] with the client tests assigned to this user (an ArrayList of
    /// test tables).
    /// </summary>
    IEnumerator GetAbTests(List<string> activeAbTestIds, List<string> supportedAbTestTypeIds, Hashtable targetingParameters, Response response);
}
