using UnityEngine;

/// <summary>
/// A particle effect placed in the scene.
/// </summary>
public class ParticleEffect : MonoBehaviour
{
}
