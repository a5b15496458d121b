using System.Collections;
using System.Globalization;
using System.Reflection;

namespace ECS
{
	/// <summary>
	/// Sets an object's fields and properties from a JSON table, matched by name. Numbers,
	/// strings, booleans, enums (by name or number) and nested objects; unknown names are skipped.
	/// </summary>
	public static class EntitySerializer
	{
		public static void HashtableToObject(object target, Hashtable table, bool includeNonPublic)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | (includeNonPublic ? BindingFlags.NonPublic : 0);
			global::System.Type type = target.GetType();
			foreach (DictionaryEntry entry in table)
			{
				string name = (string)entry.Key;
				FieldInfo field = type.GetField(name, flags);
				if (field != null)
				{
					field.SetValue(target, Convert(entry.Value, field.FieldType, includeNonPublic));
					continue;
				}
				PropertyInfo property = type.GetProperty(name, flags);
				if (property != null && property.GetSetMethod(includeNonPublic) != null)
					property.SetValue(target, Convert(entry.Value, property.PropertyType, includeNonPublic));
			}
		}

		private static object Convert(object value, global::System.Type type, bool includeNonPublic)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			if (type.IsEnum)
				return value is string ? global::System.Enum.Parse(type, (string)value) : global::System.Enum.ToObject(type, value);
			Hashtable table = value as Hashtable;
			if (table != null)
			{
				object nested = global::System.Activator.CreateInstance(type);
				HashtableToObject(nested, table, includeNonPublic);
				return nested;
			}
			return global::System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}
	}
}
