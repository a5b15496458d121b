namespace VelviNia.SynetroCloud
{
    /// <summary>
    /// The answer of a cloud call.
    /// </summary>
    public interface ICloudResponse
    {
    }
}
