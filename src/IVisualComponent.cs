/// <summary>
/// Visual part of an ECS entity, created for one entity and destroyed without arguments.
/// </summary>
public interface IVisualComponent {
	void Create (ECS.Entity e);
	void Destroy ();
}
