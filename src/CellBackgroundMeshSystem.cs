using UnityEngine;

/// <summary>
/// The mesh behind the board's cells.
/// </summary>
public class CellBackgroundMeshSystem : MonoBehaviour
{
}
