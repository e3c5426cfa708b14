using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: builds the scene, then runs the game's frames on commands read from standard input,
/// one a line: tap X Y, tilt X, wait S, escape, look. It ends at the end of input or when the game
/// quits.
/// </summary>
public static class Program
{
	static float number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	public static void Main()
	{
		Scene.Build();
		// The title's first half second, as on a device, before any command is read.
		Engine.Run(0.5f);
		string line;
		while (!Engine.quitCalled && (line = Console.ReadLine()) != null)
		{
			string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				switch (w[0])
				{
					case "tap":
						Engine.Tap(number(w[1]), number(w[2]));
						Engine.Step();
						break;
					case "tilt":
						Engine.Tilt(number(w[1]));
						break;
					case "wait":
						Engine.Run(number(w[1]));
						break;
					case "escape":
						Engine.Key(KeyCode.Escape);
						Engine.Step();
						break;
					case "look":
						look();
						break;
					default:
						Console.WriteLine("commands: tap X Y, tilt X, wait S, escape, look");
						break;
				}
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
			{
				Console.WriteLine("commands: tap X Y, tilt X, wait S, escape, look");
			}
		}
	}

	/// <summary>One line per active object that shows something: name, position, colour, text, Animator values.</summary>
	static void look()
	{
		foreach (GameObject go in Engine.ActiveObjects)
		{
			SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
			Text t = go.GetComponent<Text>();
			Animator a = go.GetComponent<Animator>();
			if (sr == null && t == null && a == null) continue;
			string s = go.name + " " + go.transform.position;
			if (sr != null) s += sr.enabled ? " " + sr.color : " hidden";
			if (t != null) s += " \"" + t.text + "\"";
			if (a != null) s += " [" + a + "]";
			Console.WriteLine(s);
		}
	}
}
