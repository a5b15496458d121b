/*
 * Holds the store-bundle listener and analytics as a read-only pair. When built by
 * StoreBundlesSystemBuilder, the analytics looks up its test through this same listener.
 */
namespace CookieCatsBlast.AbTest
{
    public class StoreBundlesSystem
    {
        private readonly StoreBundlesListener listener;
        private readonly StoreBundlesAnalytics analytics;

        public StoreBundlesSystem(StoreBundlesListener listener, StoreBundlesAnalytics analytics)
        {
            this.listener = listener;
            this.analytics = analytics;
        }

        public StoreBundlesListener Listener
        {
            get { return listener; }
        }

        public StoreBundlesAnalytics Analytics
        {
            get { return analytics; }
        }
    }
}
