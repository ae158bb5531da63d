// Stand-in for the Unity engine's uGUI: images, texts and buttons whose clicks the host invokes.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}

	public class Button : Behaviour
	{
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();

		public class ButtonClickedEvent
		{
			readonly List<Action> listeners = new List<Action> ();
			public void AddListener (Action call) { listeners.Add (call); }
			public void Invoke () { foreach (Action a in listeners) a (); }
		}
	}
}
