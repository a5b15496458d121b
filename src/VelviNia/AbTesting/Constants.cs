/*
 * Key and domain strings under which A/B test state is persisted.
 */
namespace VelviNia.AbTesting
{
    public static class Constants
    {
        public const string PERSISTED_STATE_KEY = "PersistedStateKey";
        public const string PERSISTED_STATE_DOMAIN = "abTest";
    }
}
