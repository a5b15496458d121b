using System.Collections.Generic;

namespace ECS
{
	/// <summary>
	/// Gives each component type a small index, the slot it takes in an entity.
	/// </summary>
	public static class ComponentHelper
	{
		private static readonly List<global::System.Type> types = new List<global::System.Type>();

		public static class Id<T>
		{
			public static int id = Register(typeof(T));
		}

		private static int Register(global::System.Type type)
		{
			types.Add(type);
			return types.Count - 1;
		}

		public static int GetId(global::System.Type type)
		{
			return (int)typeof(Id<>).MakeGenericType(type).GetField("id").GetValue(null);
		}

		public static global::System.Type GetType(int id)
		{
			return types[id];
		}

		/// <summary>
		/// Creates the component of the global type with the short name, its members set from the
		/// JSON object; index is the type's slot.
		/// </summary>
		public static IComponent DeserializeComponentFromJson(string name, string json, out int index)
		{
			global::System.Type type = typeof(ComponentHelper).Assembly.GetType(name, true);
			IComponent component = (IComponent)global::System.Activator.CreateInstance(type);
			EntitySerializer.HashtableToObject(component, MiniJsonExtensions.hashtableFromJson(json), false);
			index = GetId(type);
			return component;
		}
	}
}
