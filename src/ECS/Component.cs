namespace ECS
{
	/// <summary>
	/// Base of every component: bound to one entity, copied from a prefab's cached instance
	/// through Clone.
	/// </summary>
	public abstract class Component<T> : IComponent
		where T : Component<T>
	{
		public Entity Entity { get; private set; }

		void IComponent.SetEntity(Entity e)
		{
			Entity = e;
		}

		void IComponent.CloneInternal(IComponent source)
		{
			Clone((T)source);
		}

		protected abstract void Clone(T source);
	}
}
