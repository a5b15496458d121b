using UnityEngine;

/// <summary>
/// Bobs its object up and down around where it started: amplitude in units, frequency in radians
/// per second.
/// </summary>
public class HoverAnimation : MonoBehaviour
{
	public float amplitude;

	public float frequency;

	private Vector3 origin;

	private void Start()
	{
		origin = transform.localPosition;
	}

	private void Update()
	{
		transform.localPosition = origin + Vector3.up * (Mathf.Sin(Time.time * frequency) * amplitude);
	}
}
