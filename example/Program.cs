// The host: plays the Unity player's part. It loads the first scene from the scene table (Scenes.cs), runs the frame
// loop of the engine stand-in and reads the player's input from standard input, one command a line.
using System;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// the device's memory sizes in MB, "SYSTEM,GRAPHICS" (e.g. DEVICE_MEMORY=256,128: a very weak phone)
		string memory = Environment.GetEnvironmentVariable("DEVICE_MEMORY");
		if (!string.IsNullOrEmpty(memory))
		{
			string[] mb = memory.Split(',');
			SystemInfo.systemMemorySize = int.Parse(mb[0]);
			SystemInfo.graphicsMemorySize = int.Parse(mb[1]);
		}
		Host.Start(args.Length > 0 ? args[0] : "game.prefs.json");
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!Host.Command(line))
			{
				break;
			}
		}
		Engine.Quit();
		return 0;
	}
}

public static class Host
{
	public static void Start(string prefsFile)
	{
		PlayerPrefs.FilePath = prefsFile;
		Application.sceneLoader = Scenes.Build;
		Resources.OnPlaceholder = Scenes.Prefab;
		Engine.LoadScene(Scenes.FirstScene);
	}

	/// <summary>Runs one input command: frames N, tap X Y, swipe X1 Y1 X2 Y2, drag NAME X1 Y1 X2 Y2 [X1 Y1 X2 Y2], click NAME, joystick X Y, quit. Returns false on quit.</summary>
	public static bool Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#"))
		{
			return true;
		}
		switch (w[0])
		{
			case "frames":
				Engine.Step(w.Length > 1 ? int.Parse(w[1]) : 1);
				Status();
				break;
			case "tap":
				Input.Tap(float.Parse(w[1]), float.Parse(w[2]));
				Engine.Step(3);
				break;
			case "swipe":
				Input.Drag(new Vector2(float.Parse(w[1]), float.Parse(w[2])), new Vector2(float.Parse(w[3]), float.Parse(w[4])), 6);
				Engine.Step(9);
				break;
			case "drag":
				if (!UIGesture.Drag(w))
				{
					Console.WriteLine("[Host] no object " + w[1]);
				}
				break;
			case "click":
				if (!UIEventListener.ClickByName(w[1]))
				{
					Console.WriteLine("[Host] no active button " + w[1]);
				}
				Engine.Step();
				break;
			case "joystick":
				UI_Manage.GetInstance().uiCommon.uiJoystick.myJoystick.SetInput(new Vector2(float.Parse(w[1]), float.Parse(w[2])));
				Engine.Step();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("[Host] commands: frames N | tap X Y | swipe X1 Y1 X2 Y2 | drag NAME X1 Y1 X2 Y2 [X1 Y1 X2 Y2] | click NAME | joystick X Y | quit");
				break;
		}
		return true;
	}

	static void Status()
	{
		string where = Application.loadedLevelName;
		if (GameCtrl.GetInstance() != null && GameCtrl.GetInstance().m_pCtrlPlayer != null)
		{
			MyCtrlPlayer player = GameCtrl.GetInstance().m_pCtrlPlayer;
			where += " player " + player.GetPosition() + " state " + player.m_dMyCtrlPlayerData.m_pStateMachine.GetCurrentState().GetType().Name;
		}
		Console.WriteLine("[Host] frame " + Time.frameCount + " scene " + where + " gold " + GameDataSave.Gold);
	}
}
