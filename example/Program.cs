// Plays the Unity player's part for the level-select scene: builds its objects, calls Start, then
// runs one frame a line of standard input and prints what the engine did.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length >= 2 && args[0] != "mute") {
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
		}
		if (Array.IndexOf(args, "mute") >= 0)
			MainMenuNew.IsSound = false;

		GameObject menu = new GameObject("LevelsMenu");
		menu.AddComponent<AudioSource>();
		LevelsMenuScript script = menu.AddComponent<LevelsMenuScript>();
		new GameObject("ProgressBar").AddComponent<Renderer>();
		script.Start();
		Print("start");

		string line;
		for (int frame = 1; !Engine.sceneLoaded && (line = Console.ReadLine()) != null; frame++) {
			string[] words = line.Split(' ');
			(float, float)? click = null;
			KeyCode? key = null;
			switch (words[0]) {
			case "click": click = (float.Parse(words[1]), float.Parse(words[2])); break;
			case "key": key = Enum.Parse<KeyCode>(words[1]); break;
			case "pref": PlayerPrefs.SetInt(words[1], int.Parse(words[2])); break;
			case "page": script.Page = int.Parse(words[1]); break;
			case "load": script.StartCoroutine(script.startLevel(int.Parse(words[1]))); break;
			}
			Engine.Frame(click, key);
			Print("frame " + frame);
		}
	}

	private static void Print(string heading)
	{
		Console.WriteLine("-- " + heading);
		foreach (string entry in Engine.log)
			Console.WriteLine(entry);
		Engine.log.Clear();
	}
}
