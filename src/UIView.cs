using UnityEngine;

/// <summary>
/// A screen shown by UIViewManager. The manager calls ViewLoad, ViewWillAppear and ViewDidAppear
/// when it shows the view, ViewGotFocus and ViewLostFocus as it comes to the top and leaves it,
/// and ViewDidDisappear when it closes.
/// </summary>
public class UIView : MonoBehaviour
{
	public Camera ViewCamera
	{
		get { return UIViewManager.Instance.GetComponent<Camera>(); }
	}

	/// <summary>
	/// The screen's size, which a view fills.
	/// </summary>
	public Vector2 GetElementSize()
	{
		return new Vector2(UIViewManager.Instance.CurrentScreenWidth, UIViewManager.Instance.CurrentScreenHeight);
	}

	/// <summary>
	/// Closes the view; result becomes its view state's ClosingResult.
	/// </summary>
	public void Close(object result)
	{
		UIViewManager.Instance.CloseView(this, result);
	}

	protected T ObtainOverlay<T>() where T : UIView
	{
		return UIViewManager.Instance.ObtainOverlay<T>();
	}

	protected void ReleaseOverlay<T>() where T : UIView
	{
		UIViewManager.Instance.ReleaseOverlay<T>();
	}

	protected virtual void ViewLoad(object[] parameters)
	{
	}

	protected virtual void ViewWillAppear()
	{
	}

	protected virtual void ViewDidAppear()
	{
	}

	protected virtual void ViewGotFocus()
	{
	}

	protected virtual void ViewLostFocus()
	{
	}

	protected virtual void ViewDidDisappear()
	{
	}

	protected virtual void ScreenSizeChanged()
	{
	}

	internal bool HasFocus { get; private set; }

	internal void Appear(object[] parameters)
	{
		ViewLoad(parameters);
		ViewWillAppear();
		ViewDidAppear();
	}

	internal void SetFocus(bool focus)
	{
		if (focus != HasFocus)
		{
			HasFocus = focus;
			if (focus)
			{
				ViewGotFocus();
			}
			else
			{
				ViewLostFocus();
			}
		}
	}

	internal void Disappear()
	{
		SetFocus(false);
		ViewDidDisappear();
	}

	internal void TellScreenSizeChanged()
	{
		ScreenSizeChanged();
	}
}
