using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the host does (first scene, scene table, frame loop) on a fresh or kept save file.</summary>
public static class Boot
{
	public static readonly List<Exception> Errors = new List<Exception>();
	static string s_prefs;

	/// <summary>A new game (empty save), or a restart on the save of the last boot when keepSave is true.</summary>
	public static void Start(bool keepSave = false)
	{
		if (!keepSave || s_prefs == null)
		{
			s_prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".json");
		}
		Engine.Reset();
		Errors.Clear();
		Engine.OnException = e => { Errors.Add(e); Console.Error.WriteLine(e); };
		typeof(GameSystemSetting).GetField("isFirstTimeStartGame", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, true);
		Host.Start(s_prefs);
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
		return condition();
	}

	/// <summary>Boots into a game scene and waits until the player exists.</summary>
	public static void IntoGame(bool keepSave = false)
	{
		Start(keepSave);
		Assert.True(Until(() => GameCtrl.GetInstance() != null && GameCtrl.GetInstance().m_pCtrlPlayer != null), "no player");
	}

	public static void Click(string name)
	{
		Assert.True(UIEventListener.ClickByName(name), "no active button " + name);
		Engine.Step();
	}
}
