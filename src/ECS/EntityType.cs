namespace ECS
{
	/// <summary>
	/// Names a kind of entity by its prefab id; two types are equal when their ids are.
	/// </summary>
	[global::System.Serializable]
	public class EntityType
	{
		public string Id;

		public static bool operator ==(EntityType a, EntityType b)
		{
			if (ReferenceEquals(a, b))
				return true;
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null))
				return false;
			return a.Id == b.Id;
		}

		public static bool operator !=(EntityType a, EntityType b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj as EntityType;
		}

		public override int GetHashCode()
		{
			return Id == null ? 0 : Id.GetHashCode();
		}
	}
}
