using System;

namespace Synetro
{
    /// <summary>
    /// Names the key an IPersistableState class is kept under in the persisted user settings.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class SettingsProviderAttribute : Attribute
    {
        public SettingsProviderAttribute(string key, bool flag = true)
        {
        }
    }
}
