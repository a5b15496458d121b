using System;
using UnityEngine;

/// <summary>
/// Takes the taps on its view while that view has the focus and the UI's input is enabled, and
/// tells each with its world position.
/// </summary>
public class InputArea : MonoBehaviour
{
    public class MouseButtonEvent
    {
        public MouseButtonEvent(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; private set; }
    }

    [SerializeField]
    private UIView view;

    public event Action<MouseButtonEvent> TouchDown;

    private void Update()
    {
        if (!Input.GetMouseButtonDown(0) || TouchDown == null || !UICamera.InputEnabled || !view.HasFocus)
        {
            return;
        }
        TouchDown(new MouseButtonEvent(view.ViewCamera.ScreenToWorldPoint(Input.mousePosition)));
    }
}
