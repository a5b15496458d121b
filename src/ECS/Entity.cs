using System.Collections.Generic;

namespace ECS
{
	/// <summary>
	/// A bag of components, one per type slot. Adding or removing a component takes effect for
	/// the systems at the world's next Update.
	/// </summary>
	public class Entity : IEntity
	{
		private IComponent[] components = new IComponent[16];

		internal readonly List<System> systems = new List<System>();

		internal Entity(World world)
		{
			World = world;
		}

		public World World { get; private set; }

		public T GetComponent<T>()
			where T : class, IComponent
		{
			return GetComponent(ComponentHelper.Id<T>.id) as T;
		}

		public object GetComponent(global::System.Type type)
		{
			return GetComponent(ComponentHelper.GetId(type));
		}

		internal IComponent GetComponent(int index)
		{
			return index < components.Length ? components[index] : null;
		}

		public T AddComponent<T>()
			where T : class, IComponent, new()
		{
			T component = new T();
			SetComponent(component, ComponentHelper.Id<T>.id);
			return component;
		}

		public IComponent AddComponent(int index)
		{
			IComponent component = (IComponent)global::System.Activator.CreateInstance(ComponentHelper.GetType(index));
			SetComponent(component, index);
			return component;
		}

		public void AddComponent(global::System.Type type, object component)
		{
			SetComponent((IComponent)component, ComponentHelper.GetId(type));
		}

		public void CloneComponent(IComponent source, int index)
		{
			components[index].CloneInternal(source);
		}

		public void RemoveComponent<T>()
			where T : class, IComponent
		{
			int index = ComponentHelper.Id<T>.id;
			if (index < components.Length && components[index] != null)
			{
				components[index] = null;
				World.MarkChanged(this);
			}
		}

		public void SetComponent(IComponent component, int index)
		{
			if (index >= components.Length)
				global::System.Array.Resize(ref components, index + 16);
			components[index] = component;
			component.SetEntity(this);
			World.MarkChanged(this);
		}

		/// <summary>
		/// Leaves the world at its next Update; until then the entity and its components stay as
		/// they are.
		/// </summary>
		public void Remove()
		{
			World.RemoveEntity(this);
		}
	}
}
