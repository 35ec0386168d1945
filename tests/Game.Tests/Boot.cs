using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does (first scene, scene table, frame loop) on a fresh or kept save file.</summary>
public static class Boot
{
	/// <summary>
	/// Every exception the engine reports during the current boot; Start clears it, and each test
	/// asserts it is empty at the end.
	/// </summary>
	public static readonly List<Exception> Errors = new List<Exception>();
	static string s_prefs;

	/// <summary>A new game (empty save), or a restart on the save of the last boot when keepSave is true.</summary>
	public static void Start(bool keepSave = false)
	{
		// A kept save with no earlier boot still gets a new file, so the first IntoGame(true) of a
		// run starts a new game.
		if (!keepSave || s_prefs == null)
		{
			s_prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
		}
		else
		{
			// This runs before Fresh, so the running game's quit handlers still see its statics
			// and write the save.
			Engine.Quit(); // the closing app: OnApplicationQuit, and the engine writes the prefs to the file
		}
		Fresh();
		Engine.Reset();
		Errors.Clear();
		Engine.OnException = e => { Errors.Add(e); Console.Error.WriteLine(e); };
		Host.Start(s_prefs);
	}

	/// <summary>A new process: every static of the game back to its initial value (the test runner keeps them between boots,
	/// e.g. GameDataSave's values, which a new game's GameSystemSetting.Awake reads as defaults, and stale singletons).</summary>
	public static void Fresh()
	{
		List<Type> types = new List<Type>();
		foreach (Type t in typeof(GameCtrl).Assembly.GetTypes())
		{
			// Base types declared in the game assembly are taken too, so statics a derived type
			// inherits are reset once.
			for (Type b = t; b != null && b.Assembly == t.Assembly; b = b.BaseType)
			{
				// Open generic definitions are skipped, because their static fields cannot be read
				// or set.
				if (!b.IsGenericTypeDefinition && !types.Contains(b)) types.Add(b);
			}
		}
		foreach (Type t in types)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				// Const and readonly fields are left as they are; the others go to zero or null,
				// and the initializers below set the declared values.
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			}
		}
		// This is a second pass, so every field is already cleared before any initializer runs.
		foreach (Type t in types)
		{
			if (t.TypeInitializer == null) continue;
			// rerun the static initializer (reflection's Invoke would not run it again)
			DynamicMethod dm = new DynamicMethod("cctor", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = dm.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			((Action)dm.CreateDelegate(typeof(Action)))();
		}
	}

	/// <summary>Runs frames until the condition holds (false if it never does within max frames).</summary>
	public static bool Until(Func<bool> condition, int max = 600)
	{
		for (int i = 0; i < max; i++)
		{
			if (condition())
			{
				return true;
			}
			Engine.Step();
		}
		// One last check after the final frame, so a condition met on that frame still counts;
		// with max 0 it only checks once.
		return condition();
	}

	/// <summary>Boots into a game scene and waits until the player exists.</summary>
	public static void IntoGame(bool keepSave = false)
	{
		Start(keepSave);
		Assert.True(Until(() => GameCtrl.GetInstance() != null && GameCtrl.GetInstance().m_pCtrlPlayer != null), "no player");
	}

	/// <summary>Pushes the joystick towards the place (relative to the camera, as a thumb does) until the player is near,
	/// for at most the given number of pushes.</summary>
	public static void WalkTo(Func<Vector3> target, float near, int pushes)
	{
		for (int i = 0; i < pushes; i++)
		{
			Vector3 d = target() - GameCtrl.GetInstance().m_pCtrlPlayer.GetPosition();
			d.y = 0;
			// Only the horizontal distance counts.
			if (d.magnitude < near) break;
			Vector3 f = GameCtrl.GetInstance().cameraCtrl.transform.forward;
			f.y = 0;
			f = f.normalized;
			// Camera forward turned a quarter clockwise seen from above; forward (0,0,1) gives
			// right (1,0,0).
			Vector3 r = new Vector3(f.z, 0, -f.x);
			// Stick x is the part of the way along the camera's right, stick y the part along its
			// forward, each within -1..1.
			Host.Command("joystick " + Vector3.Dot(d.normalized, r) + " " + Vector3.Dot(d.normalized, f));
		}
		// The stick is let go, so the player stops even when the pushes run out.
		Host.Command("joystick 0 0");
	}

	public static void Click(string name)
	{
		Assert.True(UIEventListener.ClickByName(name), "no active button " + name);
		// One frame, so the click has taken effect for the next line.
		Engine.Step();
	}
}
