// Engine stand-in: time, input, logging, screen, application, resources and random numbers. The
// host sets what a device would (screen size, data folder, input, seed).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;
		/// <summary>
		/// Each frame gets a fixed step of timeScale / 60, e.g. 1/60 s at timeScale 1, whereas
		/// Unity measures the real time of the last frame.
		/// </summary>
		public static float deltaTime { get { return timeScale / 60f; } }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Advance() { time += deltaTime; frameCount++; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Screen
	{
		public static int width = 640;
		public static int height = 960;
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo
	{
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
	}

	public static class Application
	{
		public static string persistentDataPath = ".";
		public static int targetFrameRate;
		/// <summary>
		/// This stub only prints the link, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void LoadLevel(string name) { Engine.RequestScene(name); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();
		public static void Register(string path, Object asset) { sAssets[path] = asset; }
		public static Object Load(string path)
		{
			Object r;
			return sAssets.TryGetValue(path, out r) ? r : null;
		}
	}

	public static class Random
	{
		/// <summary>
		/// The generator starts from seed 0, so every run gives the same numbers until InitState is
		/// called; Unity seeds differently on each run.
		/// </summary>
		static System.Random sRandom = new System.Random(0);
		public static void InitState(int seed) { sRandom = new System.Random(seed); }
		public static int Range(int min, int max) { return max <= min ? min : sRandom.Next(min, max); }
		/// <summary>
		/// NextDouble is below 1, so max itself is never returned here, while Unity's float Range
		/// can return max.
		/// </summary>
		public static float Range(float min, float max) { return min + (float)sRandom.NextDouble() * (max - min); }
	}

	public struct LayerMask
	{
		static readonly string[] sNames = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "MenuCamera" };
		public static int NameToLayer(string name) { return Array.IndexOf(sNames, name); }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>Input as the host sets it before each frame; edges compare with the frame before.</summary>
	public static class Input
	{
		static bool sHeld, sWasHeld;
		static readonly HashSet<KeyCode> sKeys = new HashSet<KeyCode>(), sWasKeys = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }

		public static void SetPointer(bool held, Vector3 position) { sHeld = held; mousePosition = position; }
		public static void SetKey(KeyCode key, bool held) { if (held) sKeys.Add(key); else sKeys.Remove(key); }

		/// <summary>"Fire1" is the left mouse button or a finger.</summary>
		public static bool GetButton(string name) { return name == "Fire1" && sHeld; }
		public static bool GetMouseButton(int button) { return button == 0 && sHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && sHeld && !sWasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !sHeld && sWasHeld; }
		public static bool GetKey(KeyCode key) { return sKeys.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sKeys.Contains(key) && !sWasKeys.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !sKeys.Contains(key) && sWasKeys.Contains(key); }

		internal static void EndFrame()
		{
			sWasHeld = sHeld;
			sWasKeys.Clear();
			sWasKeys.UnionWith(sKeys);
		}
	}
}
