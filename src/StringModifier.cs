/*
 * Holds a single string size limit of 2048.
 */
using UnityEngine;

public static class StringModifier {

	public const int STRING_MAX_SIZE = 2048;
}
