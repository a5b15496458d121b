/*
 * Value that pairs a sending GameObject with an untyped payload.
 */
using UnityEngine;

public struct UIEvent {
	public GameObject sender;
	public object payload;
}
