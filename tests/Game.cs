using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test begins a new scene as the start builds it, with its own PlayerPrefs file, a fixed
/// seed and the game's printing captured.
/// </summary>
public abstract class Game : IDisposable
{
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter printed = new StringWriter();

	protected Game()
	{
		Engine.UsePrefsFile(prefs);
		Engine.Seed(7);
		Console.SetOut(printed);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		File.Delete(prefs);
	}

	/// <summary>Builds the scene and runs the title's first half second, as the start does.</summary>
	protected static void Launch()
	{
		Scene.Build();
		Engine.Run(0.5f);
	}

	protected static void Tap(float x, float y)
	{
		Engine.Tap(x, y);
		Engine.Step();
	}

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	/// <summary>Launch, then a tap on empty space: a game at the stored start stage.</summary>
	protected static void Play()
	{
		Launch();
		Tap(2f, 3f);
	}

	protected static playerScript Player { get { return Scene.player.GetComponent<playerScript>(); } }

	protected static Soomla.Store.Example.listernerScript Listener { get { return Scene.listener.GetComponent<Soomla.Store.Example.listernerScript>(); } }

	protected static T Of<T>(GameObject go) where T : class { return go.GetComponent<T>(); }
}
