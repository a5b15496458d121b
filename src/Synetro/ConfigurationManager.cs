using System;
using System.Collections;
using UnityEngine;

namespace Synetro
{
	/// <summary>
	/// The game's configs, read from the data file Resources/Configuration.json: each config class
	/// is read from the section its [ConfigProvider] names. Registered in ManagerRepository.
	/// </summary>
	public class ConfigurationManager
	{
		private readonly Hashtable sections;

		public ConfigurationManager()
		{
			sections = Resources.Load<TextAsset>("Configuration").text.hashtableFromJson();
		}

		public static T Get<T>()
		{
			return VelviNia.Foundation.ManagerRepository.Get<ConfigurationManager>().GetConfig<T>();
		}

		public T GetConfig<T>()
		{
			ConfigProviderAttribute provider = (ConfigProviderAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(ConfigProviderAttribute));
			return JsonSerializer.HashtableToObject<T>((Hashtable)sections[provider.ConfigKey]);
		}
	}
}
