using System.Collections;

namespace ECS
{
	/// <summary>
	/// The JSON form of entity components, read with the game's one JSON parser.
	/// </summary>
	public static class EntityMiniJSONExtensions
	{
		/// <summary>
		/// An empty table when the text is empty or not a JSON object.
		/// </summary>
		public static Hashtable hashtableFromJson(string json)
		{
			return MiniJsonExtensions.hashtableFromJson(json) ?? new Hashtable();
		}
	}
}
