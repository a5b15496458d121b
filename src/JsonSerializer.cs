/*
 * Converts between objects and JSON trees recursively in both directions. ObjectToHashtable and
 * ToJson call each other: null, strings, primitives and Hashtables pass through unchanged, lists
 * become ArrayLists, and any other object becomes a nested table. FromJson reverses this.
 * ArrayListToGenericList and HashtableToObject are its typed entry points, and pass on the element
 * type a list needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

/// <summary>
/// Converts objects to and from MiniJSON trees (Hashtable, ArrayList) through the
/// [JsonSerializable] keys of their properties. Keys missing from a table keep the constructor's
/// values.
/// </summary>
public static class JsonSerializer
{
    public static List<T> ArrayListToGenericList<T>(ArrayList list)
    {
        return (List<T>)FromJson(list, typeof(List<T>), typeof(T));
    }

    public static T HashtableToObject<T>(Hashtable table)
    {
        return (T)FromJson(table, typeof(T), null);
    }

    public static Hashtable ObjectToHashtable(object obj)
    {
        Hashtable table = new Hashtable();
        foreach (PropertyInfo property in obj.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            JsonSerializableAttribute attribute = GetAttribute(property);
            if (attribute != null)
            {
                table[attribute.Key] = ToJson(property.GetValue(obj, null));
            }
        }
        return table;
    }

    private static JsonSerializableAttribute GetAttribute(PropertyInfo property)
    {
        return (JsonSerializableAttribute)Attribute.GetCustomAttribute(property, typeof(JsonSerializableAttribute));
    }

    private static object ToJson(object value)
    {
        if (value == null || value is string || value is Hashtable || value.GetType().IsPrimitive)
        {
            return value;
        }
        if (value is IList)
        {
            ArrayList list = new ArrayList();
            foreach (object item in (IList)value)
            {
                list.Add(ToJson(item));
            }
            return list;
        }
        return ObjectToHashtable(value);
    }

    private static object FromJson(object value, Type type, Type elementType)
    {
        if (value == null)
        {
            // A missing value gives the type's default: 0 for an int property, null for a class.
            return type.IsValueType ? Activator.CreateInstance(type) : null;
        }
        // A value that already has the target type, such as a string or a Hashtable, is returned
        // unchanged.
        if (type.IsInstanceOfType(value))
        {
            return value;
        }
        if (value is ArrayList)
        {
            IList list = (IList)Activator.CreateInstance(type);
            foreach (object item in (ArrayList)value)
            {
                // Without an attribute's element type, the list's first generic argument is used,
                // so List<int> converts each item to int.
                list.Add(FromJson(item, elementType ?? type.GetGenericArguments()[0], null));
            }
            return list;
        }
        Hashtable table = value as Hashtable;
        if (table == null)
        {
            // Scalars are converted with the invariant culture, so a long 5 read for an int
            // property becomes int 5.
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
        // Passing true also allows a non-public parameterless constructor.
        object obj = Activator.CreateInstance(type, true);
        foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            JsonSerializableAttribute attribute = GetAttribute(property);
            if (attribute != null && table.ContainsKey(attribute.Key))
            {
                property.SetValue(obj, FromJson(table[attribute.Key], property.PropertyType, attribute.ElementType), null);
            }
        }
        return obj;
    }
}
