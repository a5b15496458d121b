using System;
using UnityEngine;
using P31;

using VelviNia.UserSupport.View;

public class FeedbackKeyboardView : UIView
{
	/// <summary>
	/// Fires every time the user entered some text (on clicking the "Done" button of the keyboard).
	/// </summary>
	public event Action<string> MessageEntered = (a) => {};

	[SerializeField]
	private KeyboardHandler keyboardHandler;

	protected override void ViewWillAppear()
	{
		base.ViewWillAppear();
		
		this.keyboardHandler.Done += KeyboardHandlerOnDone;
		this.keyboardHandler.Cancelled += KeyboardHandlerOnCancelled;
	}

	protected override void ViewDidAppear()
	{
		base.ViewDidAppear();
		
		// Shown only after the handlers are attached in ViewWillAppear, and it starts with no
		// text.
		this.keyboardHandler.Show(string.Empty);
	}

	private void KeyboardHandlerOnDone(string message)
	{
		// Listeners get the text before the view closes with ENTERED.
		this.MessageEntered(message);
		this.Close(ReviewManagerBase.FeedbackKeyboardResult.ENTERED);
	}

	private void KeyboardHandlerOnCancelled(string obj)
	{
		this.Close(ReviewManagerBase.FeedbackKeyboardResult.CANCELLED);
	}
}
