/*
 * Test helpers shared by the in-process tests and the host-driven tests. Profile writes a profile
 * file byte by byte. Game resets the static state that outlives a scene, loads the game scene into
 * a given data folder and then feeds it host commands. Output captures console text, and BitReader
 * reads single fields back at fixed offsets. A test usually chains Profile.Write into Game.Start,
 * then calls Game.Do or Until, and checks the result with BitReader or Output.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>Writes a version-2 profiles.dat in clProfileManager's layout: a returning player's profile.</summary>
public static class Profile
{
	public static string Write(string data, int stars, bool tutorial = false, int selected = 0, int best = 0, params int[] owned)
	{
		Directory.CreateDirectory(data);
		using (BinaryWriter b = new BinaryWriter(File.Create(Path.Combine(data, "profiles.dat"))))
		{
			// The values are written in this order: version 2, the tutorial flag, five ints with
			// the best score fourth, the stars and the selected character. Each bool takes one
			// byte and each int four.
			b.Write(2); b.Write(tutorial); b.Write(0); b.Write(0); b.Write(0); b.Write(best); b.Write(0); b.Write(stars); b.Write(selected);
			// 21 owned flags: character 0 is always owned, plus every index listed in owned.
			for (int i = 0; i < 21; i++) b.Write(i == 0 || Array.IndexOf(owned, i) >= 0);
			// The trailing fields come in a fixed order. The second bool lands at byte 55, which
			// RateEnabled reads, so these profiles start with rating enabled.
			b.Write(false); b.Write(true); b.Write(false); b.Write(0); b.Write(true);
		}
		return data;
	}

	public static string NewFolder() { return Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")); }
}

/// <summary>The game in this test process, through the engine stand-in and the host's scene and commands.</summary>
public static class Game
{
	static bool sRegistered;

	public static void Start(string data)
	{
		// The scene is registered once per process; later starts only reset state and reload the
		// scene.
		if (!sRegistered) { Scene.Register(); sRegistered = true; }
		Directory.CreateDirectory(data);
		Application.persistentDataPath = data;
		// Statics survive from one test to the next in the same process, so every flag a test may
		// have changed is put back before the scene loads.
		Time.timeScale = 1;
		clGameData.pPaused = false;
		clEngine.tutorialModeActive = false;
		clAndroidTools.pConnected = true;
		clIAPManager.pTestPaid = false;
		clSubGameOver.hasInitializedGiftTimeInFirstRun = false;
		clSubGameOver.freeGiftOnFirstGameOverState = -1;
		clSubShop.seekBallToUnlock = false;
		clSubShop.executeFacebookUnlockRequest = -1;
		Engine.LoadScene(clGameManager.cSCENE_NAME);
	}

	public static void Do(string script)
	{
		// Each ;-separated part is one command: its first word names the command, and the rest,
		// which may be empty, is its argument.
		foreach (string line in script.Split(';'))
		{
			string[] w = line.Trim().Split(new[] { ' ' }, 2);
			Program.Command(w[0], w.Length > 1 ? w[1] : "");
		}
	}

	public static T Find<T>() where T : Component { return (T)UnityEngine.Object.FindObjectOfType(typeof(T)); }
	public static clEngine Engine_ { get { return clGameRefs.pEngine.pScript; } }

	/// <summary>Runs frames until the condition holds; fails after the limit.</summary>
	public static void Until(Func<bool> condition, int limit = 3000)
	{
		// The condition is checked before every frame, so a condition that already holds runs no
		// frames. The final assert reports a timeout.
		for (int i = 0; i < limit && !condition(); i++) Engine.RunFrame();
		Xunit.Assert.True(condition(), "condition not reached in " + limit + " frames");
	}
}

public static class Output
{
	/// <summary>What the action printed.</summary>
	public static string Of(Action action)
	{
		TextWriter old = Console.Out;
		StringWriter w = new StringWriter();
		Console.SetOut(w);
		// The old writer is restored even if the action throws, so later console output is not
		// swallowed.
		try { action(); }
		finally { Console.SetOut(old); }
		return w.ToString();
	}
}

/// <summary>Reads fields of a version-2 profiles.dat.</summary>
public static class BitReader
{
	static byte[] Bytes(string data) { return File.ReadAllBytes(Path.Combine(data, "profiles.dat")); }
	/// <summary>
	/// The offsets follow Profile.Write: bytes 0–3 hold the version, byte 4 the tutorial flag and
	/// bytes 5–24 the five ints. So the stars start at byte 25, the selection at 29 and the owned
	/// flags at 33.
	/// </summary>
	public static int Stars(string data) { return System.BitConverter.ToInt32(Bytes(data), 25); }
	public static int Selected(string data) { return System.BitConverter.ToInt32(Bytes(data), 29); }
	public static bool Owned(string data, int i) { return Bytes(data)[33 + i] == 1; }
	public static bool RateEnabled(string data) { return Bytes(data)[55] == 1; }
	public static bool Tutorial(string data) { return Bytes(data)[4] == 1; }
	public static int Version(string data) { return System.BitConverter.ToInt32(Bytes(data), 0); }
}
