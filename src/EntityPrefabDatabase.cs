/*
 * Asset mapping string ids to EntityPrefab objects. FindPrefab warms every prefab's cache, then
 * returns the first entry whose id matches, or null.
 */
using UnityEngine;
using System.Collections.Generic;

public class EntityPrefabDatabase : ScriptableObject 
{
	[System.Serializable]
	public class Prefab
	{
		public string id;
		public ECS.EntityPrefab prefab;
	}

	public string PathToPrefabs;
	public List<Prefab> prefabs = new List<Prefab>();

	public ECS.EntityPrefab FindPrefab(string id)
	{
		CreateCache();

		for (int i = 0; i < prefabs.Count; i++)
		{
			if (prefabs[i].id == id)
				return prefabs[i].prefab; 
		}
		return null;
	}

	public List<string> GetPieceTypesWithComponent<T>()
	{
		List<string> result = new List<string>();
		foreach (var v in prefabs)
		{
			// Takes the EntityPrefab on the same GameObject; the check reads serialized names, so
			// it needs no cache.
			var p = v.prefab.GetComponent<ECS.EntityPrefab>();
			if (p.HasComponent<T>())
				result.Add(v.id);
		}

		return result;
	}

	public void CreateCache()
	{
		for (int i = 0; i < prefabs.Count; i++)
			prefabs[i].prefab.CreateCache();
	}
}
