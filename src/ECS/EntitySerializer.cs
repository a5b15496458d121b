using System.Collections;
using System.Globalization;
using System.Reflection;

namespace ECS
{
	/// <summary>
	/// Sets an object's properties from a JSON table, matched by name; unknown names are skipped.
	/// </summary>
	public static class EntitySerializer
	{
		public static void HashtableToObject(object target, Hashtable table, bool includeNonPublic)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (includeNonPublic ? BindingFlags.NonPublic : 0);
			foreach (DictionaryEntry entry in table)
			{
				PropertyInfo property = target.GetType().GetProperty((string)entry.Key, flags);
				if (property != null && property.GetSetMethod(includeNonPublic) != null)
					property.SetValue(target, global::System.Convert.ChangeType(entry.Value, property.PropertyType, CultureInfo.InvariantCulture));
			}
		}
	}
}
