/*
 * Holds a prefab reference for a custom goal icon, with no behaviour.
 */
using UnityEngine;

public class CollectGoalCustomIcon : MonoBehaviour 
{
	public GameObject customIconPrefab;


}
