using System;
using UnityEngine;

namespace VelviNia.UserSupport.View
{
	/// <summary>
	/// Opens the device's keyboard and tells when the user is done with it: Done with the text
	/// typed, Cancelled when dismissed.
	/// </summary>
	public class KeyboardHandler : MonoBehaviour
	{
		public event Action<string> Done;

		public event Action<string> Cancelled;

		private TouchScreenKeyboard keyboard;

		public void Show(string text)
		{
			keyboard = TouchScreenKeyboard.Open(text);
		}

		private void Update()
		{
			if (keyboard == null || keyboard.status == TouchScreenKeyboard.Status.Visible)
			{
				return;
			}
			TouchScreenKeyboard closed = keyboard;
			keyboard = null;
			Action<string> handler = closed.status == TouchScreenKeyboard.Status.Done ? Done : Cancelled;
			if (handler != null)
			{
				handler(closed.text);
			}
		}
	}
}
