// Stand-in for NGUI's UICamera: the event camera's record of pointers (the mouse and each touch, by
// id) and the id of the pointer whose event is being handled.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	/// <summary>One pointer's state.</summary>
	public class MouseOrTouch
	{
		/// <summary>Screen position.</summary>
		public Vector2 pos;
	}

	/// <summary>The id of the pointer whose event is being handled.</summary>
	public static int currentTouchID = -1;

	static readonly Dictionary<int, MouseOrTouch> s_touches = new Dictionary<int, MouseOrTouch>();

	/// <summary>The record of a pointer, made on its first use.</summary>
	public static MouseOrTouch GetTouch(int id)
	{
		MouseOrTouch touch;
		if (!s_touches.TryGetValue(id, out touch))
		{
			touch = new MouseOrTouch();
			s_touches.Add(id, touch);
		}
		return touch;
	}
}
