using UnityEngine;

/// <summary>
/// The UI's input switch, on the UIViewManager's camera: while input is disabled, buttons take no
/// clicks. Enabling or disabling twice is the same as once.
/// </summary>
public class UICamera : MonoBehaviour
{
	private bool inputDisabled;

	private static UICamera Current
	{
		get { return UIViewManager.Instance.GetComponent<UICamera>(); }
	}

	public static bool InputEnabled
	{
		get { return !Current.inputDisabled; }
	}

	public static void DisableInput()
	{
		Current.inputDisabled = true;
	}

	public static void EnableInput()
	{
		Current.inputDisabled = false;
	}
}
