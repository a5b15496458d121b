using System;

namespace Synetro
{
    /// <summary>
    /// Registers an IPersistableState class with the persisted user settings under a key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SettingsProviderAttribute : Attribute
    {
        public SettingsProviderAttribute(string key, bool flag = true)
        {
            Key = key;
        }

        public string Key { get; private set; }
    }
}
