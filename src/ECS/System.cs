/*
 * Base for systems that declare the component type ids they work on and track the entities given
 * to them. ComponentTypes is built lazily on its first read by passing a new ComponentList to the
 * subclass's SetComponentTypes and freezing its ids into an array. AddEntity appends before
 * calling EntityAdded, while RemoveEntity calls EntityRemoved while the entity is still listed.
 * The world arrives only through the explicit ISystem.SetWorld.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ECS
{
	public abstract class System : ISystem
	{
		public class ComponentList : IComponentList
		{
			readonly List<int> componentTypes;

			public ComponentList()
			{
				componentTypes = new List<int>();
			}

			List<int> IComponentList.GetTypes()
			{
				return componentTypes;
			}

			public ComponentList Add<T>()
			{
				componentTypes.Add(ComponentHelper.Id<T>.id);
				// Returning this lets a subclass chain calls, e.g. components.Add<A>().Add<B>()
				// gives two ids.
				return this;
			}
		}

		private int[] componentTypes;
		private World world;

		private List<Entity> entities;

		public System()
		{
			this.entities = new List<Entity>();
		}

		/// <summary>
		/// Being private and implemented explicitly, GetTypes is reachable only inside System, so
		/// subclasses can only add ids.
		/// </summary>
		private interface IComponentList
		{
			List<int> GetTypes();
		}

		public int[] ComponentTypes
		{
			get
			{
				if (componentTypes == null)
				{
					ComponentList newList = new ComponentList();
					SetComponentTypes(newList);
					this.componentTypes = ((IComponentList)newList).GetTypes().ToArray();
				}
				return componentTypes;
			}
		}

		public void AddEntity(Entity e)
		{
			entities.Add(e);

			EntityAdded(e);
		}

		public void RemoveEntity(Entity e)
		{
			EntityRemoved(e);

			entities.Remove(e);
		}

		public List<Entity> Entities
		{
			get { return entities; }
		}


		protected virtual void EntityAdded(Entity e) { }
		protected virtual void EntityRemoved(Entity e) { }

		public virtual void Initialize(World world) { }
		public virtual void Destroy() { }
		public virtual void Update(float dt) { }
		public virtual void WorldCleared() { }

		protected World World { get { return world; } }

		void ISystem.SetWorld(World world) { this.world = world; }

		public bool HasComponentType(int type)
		{
			// Linear scan over the lazily built array; the first read triggers SetComponentTypes.
			for (int i = 0; i < ComponentTypes.Length; i++)
				if (ComponentTypes[i] == type) return true;

			return false;
		}

		protected abstract void SetComponentTypes(ComponentList components);
	}
}
