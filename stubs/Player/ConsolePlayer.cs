/*
 * The console player: the host's part that Unity's player does on the device. It creates the
 * game's scene through the start class, runs frames at a fixed step and takes the screen and the
 * touch panel as commands, one a line (see README). At the end of input it quits as the device would.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class ConsolePlayer
{
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "quit") break;
			string output = Do(line);
			if (output.Length > 0) Console.Write(output);
		}
		Quit();
	}

	/// <summary>A fresh world: saves go to dataPath when given, then the game starts and its first
	/// screen fades in.</summary>
	public static void Start(string dataPath = null)
	{
		Host.Reset();
		if (dataPath != null)
		{
			Directory.CreateDirectory(dataPath);
			Host.PersistentDataPath = dataPath;
		}
		GameStart.Create();
		Host.Run(1f);
	}

	public static void Quit()
	{
		Host.Quit();
	}

	/// <summary>Runs one command and returns what it printed.</summary>
	public static string Do(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return "";
		switch (words[0])
		{
			case "click":
				GameObject target = Find(words, 2);
				if (target == null) return "no active object " + Rest(words, 1) + "\n";
				Topmost(target).SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
				break;
			case "type":
				if (words.Length < 2) return "usage: type NAME TEXT\n";
				GameObject field = Find(words, 1);
				UIInput input = field == null ? null : field.GetComponent<UIInput>();
				if (input == null) return "no active input " + words[1] + "\n";
				input.text = words.Length > 2 ? words[2] : "";
				break;
			case "press":
				if (words.Length < 3) return "usage: press X Y\n";
				Host.Press(new Vector3(Number(words[1]), Number(words[2]), 0f));
				break;
			case "release":
				Host.Release();
				break;
			case "key":
				if (words.Length < 2 || words[1] != "escape") return "usage: key escape\n";
				Host.KeyDown(KeyCode.Escape);
				break;
			case "wait":
				Host.Run(words.Length > 1 ? Number(words[1]) : 1f);
				return "";
			case "screen":
				return UIScreen.Dump(Battle);
			default:
				return "unknown command " + words[0] + "\n";
		}
		Host.Step();
		return "";
	}

	/// <summary>The active object of the name in words[1..count) that the screen lists last (the
	/// newest); NAME#N is the N-th one of that name.</summary>
	static GameObject Find(string[] words, int count)
	{
		string name = count == 2 ? Rest(words, 1) : words[1];
		int mark = name.LastIndexOf('#');
		int number;
		if (mark < 0 || !int.TryParse(name.Substring(mark + 1), out number)) number = 0;
		else name = name.Substring(0, mark);
		List<GameObject> found = new List<GameObject>();
		foreach (GameObject go in Host.SceneObjects())
			if (go.transform.parent == null) Collect(go, name, found);
		if (number == 0) return found.Count == 0 ? null : found[found.Count - 1];
		return number <= found.Count ? found[number - 1] : null;
	}

	/// <summary>What a person sees of the battle field: where to press to hit the enemy under each life
	/// bar, and how far the mission has come on the progress line.</summary>
	static string Battle(GameObject go)
	{
		LifeBar bar = go.GetComponent<LifeBar>();
		if (bar != null && bar.IsMovable)
		{
			Vector3 point = bar.GUICamera.WorldToScreenPoint(go.transform.position);
			return "press " + Math.Round(point.x) + " " + Math.Round(point.y);
		}
		ProgressLine line = go.GetComponent<ProgressLine>();
		return line == null ? null : "mission " + Math.Round(Math.Min(line.Value, 1f) * 100f) + "% done";
	}

	/// <summary>What a tap on the object reaches: an active child with a collider is drawn over it and
	/// takes the tap, as the device's UI raycast takes the topmost widget.</summary>
	static GameObject Topmost(GameObject go)
	{
		foreach (Transform child in go.transform)
		{
			Collider collider = child.GetComponent<Collider>();
			if (child.gameObject.activeSelf && collider != null && collider.enabled) return Topmost(child.gameObject);
		}
		return go;
	}

	static void Collect(GameObject go, string name, List<GameObject> found)
	{
		if (!go.activeSelf) return;
		if (go.name == name) found.Add(go);
		foreach (Transform child in go.transform) Collect(child.gameObject, name, found);
	}

	static string Rest(string[] words, int from)
	{
		return string.Join(" ", words, from, words.Length - from);
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}
}
