// The start: dotnet run --project host -- [--data DIR] [--seed N] [--debug]
// Reads one command a line from standard input and plays the engine's part: frames, input, and
// what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Drives the engine from text commands: it parses options, builds and loads the scene, then steps
/// frames and fakes input per command.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string data = "data";
		int seed = 1;
		for (int i = 0; i < args.Length; i++)
		{
			// Each option that takes a value consumes the next argument. Any other argument, or an
			// option missing its value, prints usage and exits with 2. An --seed value that is not
			// a number throws from int.Parse.
			if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
			else if (args[i] == "--seed" && i + 1 < args.Length) seed = int.Parse(args[++i]);
			else if (args[i] == "--debug") Scene.DebugSwitches = true;
			else { Console.Error.WriteLine("usage: host [--data DIR] [--seed N] [--debug]"); return 2; }
		}
		Directory.CreateDirectory(data);
		// The data folder becomes persistentDataPath, so clAuxFunctions.mGetApplicationSavePath
		// points inside it.
		Application.persistentDataPath = Path.GetFullPath(data);
		// A fixed seed (1 by default) keeps Random's sequence the same from run to run.
		UnityEngine.Random.InitState(seed);
		Scene.Register();
		// Loading goes through Guard, so an exception in the scene is printed and input is still
		// read.
		Guard(() => Engine.LoadScene(clGameManager.cSCENE_NAME));

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			// Splits into at most two parts: "drag   -40" gives the verb "drag" and the argument
			// "-40". A blank line gives no words and is skipped.
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			string arg = words.Length > 1 ? words[1].Trim() : "";
			if (words[0] == "quit") break;
			Command(words[0], arg);
		}
		// Reached on "quit" or at the end of input.
		Engine.Broadcast("OnApplicationQuit");
		return 0;
	}

	public static void Command(string verb, string arg)
	{
		int n;
		switch (verb)
		{
			case "frames":
				if (!int.TryParse(arg, out n) || n < 0) { Console.WriteLine("frames needs a number"); return; }
				Frames(n);
				break;
			case "tap":
				// A press and a release at the screen middle, each held for one frame.
				Input.SetPointer(true, Middle());
				Frames(1);
				Input.SetPointer(false, Middle());
				Frames(1);
				break;
			case "touch":
				Touch(arg);
				break;
			case "drag":
				if (!int.TryParse(arg, out n)) { Console.WriteLine("drag needs a number of pixels"); return; }
				Vector3 from = Middle();
				// Six pressed frames move from the middle in fifths. For n = 100 the x offsets are
				// 0, 20, 40, 60, 80 and 100, followed by one release frame at +100. A negative n
				// drags left.
				for (int i = 0; i <= 5; i++)
				{
					Input.SetPointer(true, from + new Vector3(n * i / 5f, 0, 0));
					Frames(1);
				}
				Input.SetPointer(false, from + new Vector3(n, 0, 0));
				Frames(1);
				break;
			case "key":
				KeyCode key;
				if (!Enum.TryParse(arg, true, out key)) { Console.WriteLine("unknown key: " + arg); return; }
				Input.SetKey(key, true);
				Frames(1);
				Input.SetKey(key, false);
				Frames(1);
				break;
			case "offline":
				// Only flips clAndroidTools.pConnected; nothing else runs until the next frames.
				clAndroidTools.pConnected = false;
				break;
			case "online":
				clAndroidTools.pConnected = true;
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command: " + verb);
				break;
		}
	}

	static Vector3 Middle() { return new Vector3(Screen.width / 2, Screen.height / 2, 0); }

	static void Frames(int n)
	{
		for (int i = 0; i < n; i++) Guard(Engine.RunFrame);
	}

	static void Guard(Action action)
	{
		try { action(); }
		catch (Exception e) { Console.WriteLine("EXCEPTION: " + e); }
	}

	/// <summary>Whether a point lies in the menu camera's view, where the screens and the HUD are.</summary>
	static bool InView(Vector3 p)
	{
		// The half-height is orthographicSize and the half-width is that times aspect. With size 8
		// a point is in view when it is within 8 units of the camera vertically.
		GameObject cam = GameObject.Find("MenuCamera");
		Camera c = cam.GetComponent<Camera>();
		Vector3 d = p - cam.transform.position;
		return Math.Abs(d.x) <= c.orthographicSize * c.aspect && Math.Abs(d.y) <= c.orthographicSize;
	}

	/// <summary>The buttons a finger can reach, front first and then from the middle out; a shadow in front hides those behind it.</summary>
	static List<clMenuTouchComponent> Reachable()
	{
		// The nearest shadow that is not fading out sets a z limit. With no such shadow the limit
		// stays at MaxValue and every in-view button passes.
		float front = float.MaxValue;
		foreach (clFadeShadow s in UnityEngine.Object.FindObjectsOfType<clFadeShadow>())
			if (!s.pFadingOut) front = Math.Min(front, s.transform.position.z);
		return UnityEngine.Object.FindObjectsOfType<clMenuTouchComponent>()
			.Where(b => InView(b.transform.position) && b.transform.position.z < front)
			.OrderBy(b => Math.Round(b.transform.position.z, 3)).ThenBy(b => Math.Abs(b.transform.position.x)).ToList();
	}

	static void Touch(string name)
	{
		// Several buttons can share a name, such as "MenuButton" or "RateButton"; the sort order
		// decides which one is hit.
		clMenuTouchComponent hit = Reachable().FirstOrDefault(b => b.name == name);
		if (hit == null) { Console.WriteLine("nothing named " + name + " on screen"); return; }
		// The button receives OnMouseUpAsButton directly, with no pointer state. One frame then
		// runs so the result can take effect.
		Guard(() => hit.gameObject.SendMessage("OnMouseUpAsButton"));
		Frames(1);
	}

	static void Show()
	{
		// Text must be non-empty, not fully transparent and in view. It is listed front to back,
		// then top to bottom, then left to right.
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>()
			.Where(t => t.text.Length > 0 && t.color.a > 0 && InView(t.transform.position))
			.OrderBy(t => Math.Round(t.transform.position.z, 3)).ThenByDescending(t => t.transform.position.y).ThenBy(t => t.transform.position.x))
			Console.WriteLine("text " + t.name + ": " + t.text.Replace("\n", "\\n"));
		foreach (clMenuTouchComponent b in Reachable())
			if (b.pInputEnabled) Console.WriteLine("button " + b.name);
	}
}
