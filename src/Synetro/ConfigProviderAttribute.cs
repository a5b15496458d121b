using System;

namespace Synetro
{
    /// <summary>
    /// Names the remote config section a config class is read from.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ConfigProviderAttribute : Attribute
    {
        public ConfigProviderAttribute(string configKey)
        {
            ConfigKey = configKey;
        }

        public string ConfigKey { get; private set; }
    }
}
