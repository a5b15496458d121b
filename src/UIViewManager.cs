/*
 * Keeps a stack of views and a separate set of overlays, each built from the prefab named after
 * its type. ShowView builds a view, pushes it, runs its Appear calls and then gives focus to the
 * new top; CloseView pops it, runs Disappear, destroys it and records the result in its
 * UIViewState. Overlays are shared per type and counted: each ObtainOverlay must be matched by a
 * ReleaseOverlay, and the last release destroys it. Overlays are not on the stack, so they never
 * get focus. Every frame, Update compares the screen size with the last one seen and tells every
 * view and overlay when it changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows views from their prefabs (Resources/Views/&lt;type name&gt;) as a stack: the top view
/// has the focus. Lives on a GameObject of its own with the UI's camera, created on first need.
/// Tells the open views when the screen's size changes.
/// </summary>
public class UIViewManager : MonoBehaviour
{
	/// <summary>
	/// What a view closed with; compares equal to the value given to Close (an int or any enum).
	/// </summary>
	public struct ViewResult
	{
		public readonly object Value;

		public ViewResult(object value)
		{
			Value = value;
		}

		public static bool operator ==(ViewResult result, object value)
		{
			return Equals(result.Value, value);
		}

		public static bool operator !=(ViewResult result, object value)
		{
			return !Equals(result.Value, value);
		}

		public override bool Equals(object obj)
		{
			// Another ViewResult is unwrapped first, so new ViewResult(0).Equals(new
			// ViewResult(0)) and new ViewResult(0).Equals(0) are both true.
			return Equals(Value, obj is ViewResult ? ((ViewResult)obj).Value : obj);
		}

		public override int GetHashCode()
		{
			// Hashes the wrapped value so that results comparing equal hash alike; a null value
			// hashes to 0.
			return Value == null ? 0 : Value.GetHashCode();
		}

		public override string ToString()
		{
			return Value == null ? "null" : Value.ToString();
		}
	}

	public class UIViewState
	{
		public UIView View { get; private set; }

		public bool IsClosed { get; internal set; }

		public ViewResult ClosingResult { get; internal set; }

		internal UIViewState(UIView view)
		{
			View = view;
		}

		/// <summary>
		/// Yields once per frame until CloseView sets IsClosed, so a caller can wait on it and then
		/// read ClosingResult.
		/// </summary>
		public IEnumerator WaitForClose()
		{
			while (!IsClosed)
			{
				yield return null;
			}
		}
	}

	public class UIViewStateGeneric<T> : UIViewState where T : UIView
	{
		internal UIViewStateGeneric(T view) : base(view)
		{
		}

		public new T View
		{
			// The constructor only takes a T, so this cast cannot fail.
			get { return (T)base.View; }
		}
	}

	private class Overlay
	{
		public UIView View;
		/// <summary>
		/// The count of ObtainOverlay calls not yet matched by ReleaseOverlay.
		/// </summary>
		public int Users;
	}

	private static UIViewManager instance;

	private readonly List<UIViewState> views = new List<UIViewState>();
	private readonly Dictionary<Type, Overlay> overlays = new Dictionary<Type, Overlay>();
	/// <summary>
	/// The last size Update has seen, set at creation so the first frame reports a change only if
	/// the size really changed.
	/// </summary>
	private int screenWidth;
	private int screenHeight;

	public static UIViewManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("UIViewManager");
				Camera camera = go.AddComponent<Camera>();
				camera.orthographic = true;
				// Half the screen height, so one world unit spans one pixel.
				camera.orthographicSize = Screen.height * 0.5f;
				go.AddComponent<UICamera>();
				instance = go.AddComponent<UIViewManager>();
				instance.screenWidth = Screen.width;
				instance.screenHeight = Screen.height;
			}
			return instance;
		}
	}

	public int CurrentScreenWidth
	{
		get { return Screen.width; }
	}

	public int CurrentScreenHeight
	{
		get { return Screen.height; }
	}

	/// <summary>
	/// The open views, bottom first.
	/// </summary>
	public IEnumerable<UIViewState> Views
	{
		get { return views; }
	}

	public UIViewStateGeneric<T> ShowView<T>(params object[] parameters) where T : UIView
	{
		T view = Create<T>();
		UIViewStateGeneric<T> state = new UIViewStateGeneric<T>(view);
		views.Add(state);
		view.Appear(parameters);
		// Runs after Appear, so a new view gets ViewGotFocus after its ViewDidAppear, and the old
		// top gets ViewLostFocus.
		UpdateFocus();
		return state;
	}

	public void CloseView(UIView view, object result)
	{
		UIViewState state = views.Find(s => s.View == view);
		// A view not on the stack, such as one already closed or an overlay, is ignored, so a
		// second Close does nothing.
		if (state == null)
		{
			return;
		}
		views.Remove(state);
		view.Disappear();
		Destroy(view.gameObject);
		state.ClosingResult = new ViewResult(result);
		state.IsClosed = true;
		UpdateFocus();
	}

	/// <summary>
	/// The overlay of type T, shown on first use; each use is ended by ReleaseOverlay.
	/// </summary>
	public T ObtainOverlay<T>() where T : UIView
	{
		Overlay overlay;
		if (!overlays.TryGetValue(typeof(T), out overlay))
		{
			overlay = new Overlay();
			overlay.View = Create<T>();
			overlays[typeof(T)] = overlay;
			overlay.View.Appear(new object[0]);
		}
		overlay.Users++;
		return (T)overlay.View;
	}

	public void ReleaseOverlay<T>() where T : UIView
	{
		Overlay overlay;
		// Releasing a type never obtained, or one already removed, does nothing.
		if (overlays.TryGetValue(typeof(T), out overlay) && --overlay.Users == 0)
		{
			overlays.Remove(typeof(T));
			overlay.View.Disappear();
			Destroy(overlay.View.gameObject);
		}
	}

	private T Create<T>() where T : UIView
	{
		GameObject go = Instantiate(Resources.Load<GameObject>("Views/" + typeof(T).Name));
		go.name = typeof(T).Name;
		return go.GetComponent<T>();
	}

	private void UpdateFocus()
	{
		// SetFocus only acts on a change: with A and B open, showing C calls only B's
		// ViewLostFocus and C's ViewGotFocus.
		for (int i = 0; i < views.Count - 1; i++)
		{
			views[i].View.SetFocus(false);
		}
		if (views.Count > 0)
		{
			views[views.Count - 1].View.SetFocus(true);
		}
	}

	private void Update()
	{
		if (Screen.width != screenWidth || Screen.height != screenHeight)
		{
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			foreach (UIViewState state in views)
			{
				state.View.TellScreenSizeChanged();
			}
			foreach (Overlay overlay in overlays.Values)
			{
				overlay.View.TellScreenSizeChanged();
			}
		}
	}
}
