using System.Collections.Generic;

namespace ECS
{
	/// <summary>
	/// Holds the entities and runs the systems in the order they were added. Which systems an
	/// entity belongs to is settled at the start of each Update: entities made or changed since
	/// then join the systems whose component types they all have, and entities removed since then
	/// leave every system, the last added system first.
	/// </summary>
	public class World : IWorld
	{
		private readonly List<System> systems = new List<System>();
		private readonly List<Entity> entities = new List<Entity>();
		private List<Entity> changed = new List<Entity>();
		private List<Entity> removed = new List<Entity>();

		public List<Entity> Entities
		{
			get { return entities; }
		}

		public Entity CreateEntity()
		{
			Entity e = new Entity(this);
			entities.Add(e);
			MarkChanged(e);
			return e;
		}

		internal void MarkChanged(Entity e)
		{
			if (!changed.Contains(e))
				changed.Add(e);
		}

		internal void RemoveEntity(Entity e)
		{
			if (!removed.Contains(e) && entities.Contains(e))
				removed.Add(e);
		}

		public T GetSystem<T>()
			where T : System
		{
			for (int i = 0; i < systems.Count; i++)
			{
				T system = systems[i] as T;
				if (system != null)
					return system;
			}
			return null;
		}

		public T CreateSystem<T>()
			where T : System, new()
		{
			T system = new T();
			AddSystem(system);
			return system;
		}

		/// <summary>
		/// Initializes the system at once and gives it the settled entities that match; the others
		/// join at the next Update.
		/// </summary>
		public void AddSystem(System system)
		{
			systems.Add(system);
			((ISystem)system).SetWorld(this);
			system.Initialize(this);
			for (int i = 0; i < entities.Count; i++)
			{
				if (!removed.Contains(entities[i]) && !changed.Contains(entities[i]))
					Join(entities[i], system);
			}
		}

		public void MoveSystemToEnd<T>()
			where T : System
		{
			T system = GetSystem<T>();
			systems.Remove(system);
			systems.Add(system);
		}

		public void Update(float dt)
		{
			Sync();
			for (int i = 0; i < systems.Count; i++)
				systems[i].Update(dt);
		}

		private void Sync()
		{
			while (changed.Count > 0 || removed.Count > 0)
			{
				List<Entity> gone = removed;
				removed = new List<Entity>();
				for (int i = 0; i < gone.Count; i++)
				{
					Leave(gone[i]);
					entities.Remove(gone[i]);
					changed.Remove(gone[i]);
				}

				List<Entity> dirty = changed;
				changed = new List<Entity>();
				for (int i = 0; i < dirty.Count; i++)
				{
					Entity e = dirty[i];
					for (int j = systems.Count - 1; j >= 0; j--)
					{
						if (e.systems.Contains(systems[j]) && !Matches(e, systems[j]))
						{
							e.systems.Remove(systems[j]);
							systems[j].RemoveEntity(e);
						}
					}
					for (int j = 0; j < systems.Count; j++)
						Join(e, systems[j]);
				}
			}
		}

		private void Join(Entity e, System system)
		{
			if (!e.systems.Contains(system) && Matches(e, system))
			{
				e.systems.Add(system);
				system.AddEntity(e);
			}
		}

		/// <summary>
		/// A system that asks for no component types takes no entities.
		/// </summary>
		private static bool Matches(Entity e, System system)
		{
			int[] types = system.ComponentTypes;
			for (int i = 0; i < types.Length; i++)
			{
				if (e.GetComponent(types[i]) == null)
					return false;
			}
			return types.Length > 0;
		}

		private void Leave(Entity e)
		{
			for (int j = systems.Count - 1; j >= 0; j--)
			{
				if (e.systems.Remove(systems[j]))
					systems[j].RemoveEntity(e);
			}
		}

		/// <summary>
		/// Removes every entity through the systems' hooks, then tells each system.
		/// </summary>
		public void Clear()
		{
			changed.Clear();
			removed.Clear();
			for (int i = 0; i < entities.Count; i++)
				Leave(entities[i]);
			entities.Clear();
			for (int i = 0; i < systems.Count; i++)
				systems[i].WorldCleared();
		}

		public void Destroy()
		{
			for (int i = 0; i < systems.Count; i++)
				systems[i].Destroy();
		}
	}
}
