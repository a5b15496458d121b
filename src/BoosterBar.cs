using UnityEngine;

/// <summary>
/// The bar of in-game boosters, laid out by the UI element beside it and placed by
/// GameViewLayout.
/// </summary>
public class BoosterBar : MonoBehaviour
{
}
