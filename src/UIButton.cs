using UnityEngine;

/// <summary>
/// A button: a click sends its message to the target (its own GameObject when none is set) with a
/// UIEvent whose sender is the button's GameObject. An inactive button, or any while UICamera's
/// input is disabled, takes no clicks.
/// </summary>
public class UIButton : MonoBehaviour
{
	public GameObject target;

	public string message = "OnClicked";

	public void Click()
	{
		if (!isActiveAndEnabled || !UICamera.InputEnabled)
		{
			return;
		}
		UIEvent e = new UIEvent();
		e.sender = gameObject;
		(target != null ? target : gameObject).SendMessage(message, e);
	}
}
