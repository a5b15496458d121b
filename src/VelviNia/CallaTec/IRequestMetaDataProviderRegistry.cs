namespace VelviNia.CallaTec
{
    public interface IRequestMetaDataProviderRegistry
    {
        /// <summary>
        /// From now on, each request to one of the provider's endpoints carries its entry.
        /// </summary>
        void RegisterProvider(IRequestMetaDataProvider provider);
    }
}
