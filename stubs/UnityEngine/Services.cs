// Stand-in for the Unity engine (not the engine): input, saved settings, randomness, the log, the
// application and the platform's social reports. No user is signed in here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public enum TouchPhase { Began }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>The touches, tilt and keys the host set for this frame.</summary>
	public static class Input
	{
		public static int touchCount { get { return Engine.touches.Count; } }

		public static Touch GetTouch(int index) { return Engine.touches[index]; }

		public static Vector3 acceleration { get { return Engine.tilt; } }

		public static bool GetKey(KeyCode key) { return Engine.keys.Contains(key); }
	}

	/// <summary>Integers kept in a text file, one "key=value" a line, so they last from one start to the next.</summary>
	public static class PlayerPrefs
	{
		static string file = "playerprefs.txt";
		static Dictionary<string, int> values;

		internal static void Use(string path)
		{
			file = path;
			values = null;
		}

		static Dictionary<string, int> Values()
		{
			if (values == null)
			{
				values = new Dictionary<string, int>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.LastIndexOf('=');
						if (eq > 0 && int.TryParse(line.Substring(eq + 1), out int v)) values[line.Substring(0, eq)] = v;
					}
			}
			return values;
		}

		public static int GetInt(string key) { return Values().TryGetValue(key, out int v) ? v : 0; }

		public static void SetInt(string key, int value)
		{
			Values()[key] = value;
			File.WriteAllLines(file, values.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();

		/// <summary>From min up to max, max left out.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }

		/// <summary>Between the two values, in either order.</summary>
		public static float Range(float a, float b) { return a + (float)rng.NextDouble() * (b - a); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static int targetFrameRate;

		public static void Quit()
		{
			Engine.quitCalled = true;
			Console.WriteLine("Application.Quit");
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

		public static void CaptureScreenshot(string filename) { Console.WriteLine("CaptureScreenshot " + filename); }
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}

	/// <summary>No user is signed in: each report is printed and answered with false.</summary>
	public static class Social
	{
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("ReportScore " + score + " " + board);
			callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Console.WriteLine("ReportProgress " + achievementID + " " + progress);
			callback(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// <summary>Only makes the namespaces UnityEngine.SocialPlatforms and .GameCenter exist; the scripts call nothing in them.</summary>
	public static class GameCenterPlatform { }
}
