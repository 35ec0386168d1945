// The host's part of NGUI's UICamera for a drag: the player names the widget the fingers are on (the stand-in has no
// layout to hit-test), the touches reach Input, and the widget gets OnPress/OnDrag as UICamera sends them.
using System.Collections.Generic;
using UnityEngine;

public static class UIGesture
{
	const int Frames = 5;

	/// <summary>drag NAME X1 Y1 X2 Y2 [X1 Y1 X2 Y2]: one or two fingers move on the object from the first point to the second.</summary>
	public static bool Drag(string[] w)
	{
		GameObject go = GameObject.Find(w[1]);
		int fingers = (w.Length - 2) / 4;
		if (go == null || fingers < 1)
		{
			return false;
		}
		Vector2[] from = new Vector2[fingers], to = new Vector2[fingers], last = new Vector2[fingers];
		for (int f = 0; f < fingers; f++)
		{
			from[f] = new Vector2(float.Parse(w[2 + 4 * f]), float.Parse(w[3 + 4 * f]));
			to[f] = new Vector2(float.Parse(w[4 + 4 * f]), float.Parse(w[5 + 4 * f]));
			last[f] = from[f];
		}
		Input.SetTouches(Touches(from, TouchPhase.Began));
		for (int f = 0; f < fingers; f++)
		{
			UICamera.lastTouchPosition = from[f];
			UIEventListener.Press(go, true);
		}
		Engine.Step();
		for (int i = 1; i <= Frames; i++)
		{
			Vector2[] now = new Vector2[fingers];
			for (int f = 0; f < fingers; f++)
			{
				now[f] = Vector2.Lerp(from[f], to[f], (float)i / Frames);
			}
			Input.SetTouches(Touches(now, TouchPhase.Moved));
			for (int f = 0; f < fingers; f++)
			{
				UICamera.lastTouchPosition = now[f];
				UIEventListener.Drag(go, now[f] - last[f]);
				last[f] = now[f];
			}
			Engine.Step();
		}
		for (int f = fingers - 1; f >= 0; f--)
		{
			Input.SetTouches(Touches(to, TouchPhase.Ended, f + 1));
			UIEventListener.Press(go, false);
		}
		Input.SetTouches(Touches(to, TouchPhase.Ended)); // a frame sees every finger lift (the joystick lets go)
		Engine.Step();
		Input.SetTouches();
		return true;
	}

	static Touch[] Touches(Vector2[] at, TouchPhase phase, int count = -1)
	{
		List<Touch> touches = new List<Touch>();
		for (int f = 0; f < (count < 0 ? at.Length : count); f++)
		{
			touches.Add(new Touch(f, at[f], phase));
		}
		return touches.ToArray();
	}
}
