/*
 * Turns a prefab's serialized component list of type-name and JSON pairs into components on an
 * Entity. CreateCache deserializes every entry once into a component plus its type index, and
 * AddToEntity replays that cache onto an entity, so CreateCache has to run first.
 * AddComponentToEntity instead rebuilds a single matching entry by reflection from its JSON on
 * each call. Name checks compare against the short Type.Name and read only the serialized list, so
 * they work without the cache.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Reflection;

namespace ECS
{
	public class EntityPrefab : MonoBehaviour
	{
		[global::System.Serializable]
		public class ComponentInfo
		{
			public string Name;
			public string Json;
		}

		private List<CachedComponent> cachedComponents;

		private class CachedComponent
		{
			public int Index;
			public IComponent component;
		}

		public List<ComponentInfo> components = new List<ComponentInfo>();

		public void CreateCache()
		{
			// Runs only once per instance; entries changed in components after the first call are
			// not reflected in the cache.
			if (cachedComponents != null)
				return;

			cachedComponents = new List<CachedComponent>();
			for (int i = 0; i < components.Count; i++)
			{
				var cached = new CachedComponent();
				// The out parameter fills the index that AddToEntity and GetLogicComponent match
				// on.
				cached.component = ComponentHelper.DeserializeComponentFromJson(components[i].Name, components[i].Json, out cached.Index);
				cachedComponents.Add(cached);
			}
		}

		public void AddToEntity(Entity e)
		{
			for (int i = 0; i < cachedComponents.Count; i++)
			{
				// For each entry, the slot is added by index before CloneComponent receives the
				// cached instance, in list order.
				e.AddComponent(cachedComponents[i].Index);
				e.CloneComponent(cachedComponents[i].component, cachedComponents[i].Index);
			}
		}

		public void AddComponentToEntity(Entity e, global::System.Type t)
		{
			var name = t.Name;
			for (int i = 0; i < components.Count; i++)
			{
				if (name == components[i].Name)
				{
					AddComponent(e, components[i].Name, components[i].Json);
					break;
				}
			}
		}

		public object CreateComponent(string componentName, out global::System.Type type)
		{
			// The lookup runs in the assembly of whichever method called CreateComponent, and
			// GetType needs the name GetType would accept there.
			var assembly = Assembly.GetCallingAssembly();
			type = assembly.GetType(componentName);
			return assembly.CreateInstance(componentName);
		}

		void AddComponent(Entity e, string componentName, string json)
		{
			global::System.Type t;
			object component = CreateComponent(componentName, out t);
			var ht = EntityMiniJSONExtensions.hashtableFromJson(json);

			// The fields are set from the parsed hashtable before the component is handed to the
			// entity.
			EntitySerializer.HashtableToObject(component, ht, false);
			e.AddComponent(t, component);
		}

		public T GetLogicComponent<T>()
			where T : Component<T>
		{
			CreateCache();

			int componentType = ComponentHelper.Id<T>.id;

			for (int i = 0; i < cachedComponents.Count; i++)
			{
				if (cachedComponents[i].Index == componentType)
					return (T)cachedComponents[i].component;
			}

			return default(T);
		}

		public bool HasComponentName(string name)
		{
			for (int i = 0; i < components.Count; i++)
				if (components[i].Name == name)
					return true;
			return false;
		}

		public bool HasComponent<T>()
		{
			return HasComponentName(typeof(T).Name);
		}

		public bool HasComponent(global::System.Type type)
		{
			return HasComponentName(type.Name);
		}
	}
}
