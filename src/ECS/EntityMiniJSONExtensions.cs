using System.Collections;

namespace ECS
{
	/// <summary>
	/// The JSON form of entity components, read with the game's one JSON parser.
	/// </summary>
	public static class EntityMiniJSONExtensions
	{
		public static Hashtable hashtableFromJson(string json)
		{
			return MiniJsonExtensions.hashtableFromJson(json);
		}
	}
}
