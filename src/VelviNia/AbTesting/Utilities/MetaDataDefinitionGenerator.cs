/*
 * Builds one text describing a metadata type by reflecting over its public instance properties,
 * inherited ones included. Only properties carrying JsonSerializable count, and sorting makes the
 * result independent of declaration order.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using ConfigSchema;
using VelviNia.AbTesting.Handling;

namespace VelviNia.AbTesting.Utilities
{
    /// <summary>
    /// Describes a metadata type by its serialised shape: each [JsonSerializable] key with its
    /// type and [Description], sorted by key.
    /// </summary>
    public class MetaDataDefinitionGenerator : IMetaDataDefinitionGenerator
    {
        /// <summary>
        /// For example, key "b" of type int with no description and key "a" of type string
        /// described "x" give "a:String:x;b:Int32:". A type with no such property gives an empty
        /// string.
        /// </summary>
        public string GetDefinition<T>() where T : AbTestMetaData
        {
            var entries = new List<string>();
            foreach (PropertyInfo property in typeof(T).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                var json = (JsonSerializableAttribute)Attribute.GetCustomAttribute(property, typeof(JsonSerializableAttribute));
                if (json == null)
                {
                    continue;
                }
                var description = (DescriptionAttribute)Attribute.GetCustomAttribute(property, typeof(DescriptionAttribute));
                // The type's Name carries no namespace or generic arguments, so List<int> and
                // List<string> both appear as List`1.
                entries.Add(json.Key + ":" + property.PropertyType.Name + ":" + (description != null ? description.Description : ""));
            }
            // Ordinal comparison of whole entries keeps the order independent of culture. The key
            // leads each entry, so it decides the order.
            entries.Sort(string.CompareOrdinal);
            return string.Join(";", entries.ToArray());
        }
    }
}
