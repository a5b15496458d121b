using UnityEngine;

/// <summary>
/// Typed access to PlayerPrefs: a bool is kept as the int 1 or 0.
/// </summary>
public static class SynetroPlayerPrefs
{
	public static bool GetBool(string key, bool defaultValue = false)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}
}
