/*
 * Registers the game's seven scene scripts under indexes 0 to 6, loads scene 0, then reads
 * standard input one line at a time and turns each line into a wait, a mouse move, or a key press,
 * hold or release on Engine. Frames only advance through run, which counts them in framesRun. When
 * input runs out, the same count tops the game up to the --frames total. Engine.QuitRequested
 * stops both the read loop and any run of frames early.
 */
using System;
using UnityEngine;

// The player's part: the scene table, then frames in game time driven by lines on standard input.
public static class Scenes
{
	public static void Register()
	{
		// Index 0 is the scene Main loads first.
		add<StartupScript>(0);
		add<LogoSceneScript>(1);
		add<TitleSceneScript>(2);
		add<ControllerConfigurationSceneScript>(3);
		add<PlayerPickerSceneScriptSelector>(4);
		add<SceneSelectorScript>(5);
		add<HalfTimesSceneScript>(6);
	}

	// each scene is a root object named "Scene" holding that scene's script
	private static void add<T>(int index) where T : MonoBehaviour
	{
		Engine.RegisterScene(index, () => new GameObject("Scene").AddComponent<T>());
	}
}

public static class Program
{
	/// <summary>
	/// Frames actually stepped across every run call; the final top-up subtracts it from the total.
	/// </summary>
	private static int framesRun;

	public static int Main(string[] args)
	{
		// Total frames for the session unless "--frames" is followed by a number.
		int frames = 3600;
		int at = Array.IndexOf(args, "--frames");
		if (at >= 0)
		{
			frames = int.Parse(args[at + 1]);
		}

		Scenes.Register();
		Application.LoadLevel(0);

		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			// A null separator splits on any whitespace, and RemoveEmptyEntries drops the gaps
			// between repeated spaces; lines whose first word starts with "#" are skipped as
			// comments.
			string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#"))
			{
				continue;
			}
			int count, x, y;
			KeyCode key;
			// Returns at once, so no top-up frames run.
			if (words[0] == "quit")
			{
				return 0;
			}
			else if (words[0] == "wait" && words.Length == 2 && int.TryParse(words[1], out count))
			{
				run(count);
			}
			else if (words[0] == "mouse" && words.Length == 3 && int.TryParse(words[1], out x) && int.TryParse(words[2], out y))
			{
				Engine.MoveMouse(x, y);
			}
			else if (!Enum.TryParse(words[words.Length - 1], out key) || !Enum.IsDefined(key) || words.Length > 2)
			{
				Console.Error.WriteLine("host: unknown key or command: " + line.Trim());
			}
			else if (words.Length == 1)
			{
				Engine.PressKey(key);
				run(1);
			}
			else if (words[0] == "hold")
			{
				Engine.HoldKey(key);
			}
			else if (words[0] == "release")
			{
				Engine.ReleaseKey(key);
			}
			else
			{
				Console.Error.WriteLine("host: unknown command: " + line.Trim());
			}
		}
		// With 3600 frames and 1000 already run, 2600 more run; if the script already ran more
		// than the total, the count is zero or negative and the loop steps none.
		run(frames - framesRun);
		return 0;
	}

	private static void run(int count)
	{
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			Engine.Frame();
			framesRun++;
		}
	}
}
