// The start: does the Unity player's part for the first scene (the splash) and no more.
// It makes the scene's root object, a Main Camera holding StingerControl, runs the frame loop
// for a few seconds of game time (first argument, default 3) and keeps PlayerPrefs in a file
// beside the program, so progress lasts between runs.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

static class Program
{
	static void Main(string[] args)
	{
		string prefsFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.prefs");
		PlayerPrefs.Load(prefsFile);

		// The splash scene: its root object and the fields the scene would fill (blank art).
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		StingerControl stinger = camera.AddComponent<StingerControl>();
		stinger.splashScreen = new Texture2D(1024, 512, TextureFormat.RGB24, false);
		stinger.splashBack = new Texture2D(1600, 900, TextureFormat.RGB24, false);
		Console.WriteLine("Splash: Main Camera with StingerControl");

		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
		Engine.Frame();
		List("After the first frame, the splash scene holds:");
		Engine.Run(seconds - Engine.frameTime);
		List("After " + seconds + " s, level \"" + Application.loadedLevelName + "\" holds:");

		PlayerPrefs.SaveTo(prefsFile);
	}

	// The shared objects that the splash makes, found by name.
	static void List(string title)
	{
		Console.WriteLine(title);
		foreach (string name in new string[] { "PricesControl", "Achievements", "AudioControl" })
			Console.WriteLine("  " + name + ": " + (GameObject.Find(name) ? "present" : "missing"));
	}
}
