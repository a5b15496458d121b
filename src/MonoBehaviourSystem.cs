/*
 * Brings a MonoBehaviour subclass into an ECS world by wrapping it rather than deriving from
 * ECS.System. The subclass overrides the protected hooks, and after AddToWorld the world reaches
 * them only through the Adapter it owns.
 */
using System.Collections.Generic;
using ECS;
using UnityEngine;

/// <summary>
/// A system that lives on a GameObject: AddToWorld joins it to a world through an inner
/// ECS.System that hands the world's calls on (its Update is Step).
/// </summary>
public abstract class MonoBehaviourSystem<T> : MonoBehaviour
	where T : MonoBehaviourSystem<T>
{
	private Adapter adapter;

	/// <summary>
	/// Reads the adapter, so it is only valid once AddToWorld has run.
	/// </summary>
	public List<Entity> Entities
	{
		get { return adapter.Entities; }
	}

	public void AddToWorld(World world)
	{
		// Each call builds a new adapter, and Entities then follows the newest one.
		adapter = new Adapter(this);
		world.AddSystem(adapter);
	}

	protected abstract void SetComponentTypes(ComponentList components);
	protected virtual void Initialize(World world) { }
	protected virtual void Destroy() { }
	protected virtual void Step(float dt) { }
	protected virtual void WorldCleared() { }
	protected virtual void EntityAdded(Entity e) { }
	protected virtual void EntityRemoved(Entity e) { }

	/// <summary>
	/// It is nested so it can call the owner's protected hooks, and each override only forwards.
	/// </summary>
	private class Adapter : ECS.System
	{
		private readonly MonoBehaviourSystem<T> owner;

		public Adapter(MonoBehaviourSystem<T> owner)
		{
			this.owner = owner;
		}

		protected override void SetComponentTypes(ComponentList components)
		{
			owner.SetComponentTypes(components);
		}

		public override void Initialize(World world)
		{
			owner.Initialize(world);
		}

		public override void Destroy()
		{
			owner.Destroy();
		}

		public override void Update(float dt)
		{
			owner.Step(dt);
		}

		public override void WorldCleared()
		{
			owner.WorldCleared();
		}

		protected override void EntityAdded(Entity e)
		{
			owner.EntityAdded(e);
		}

		protected override void EntityRemoved(Entity e)
		{
			owner.EntityRemoved(e);
		}
	}
}
