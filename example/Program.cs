using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays Unity's part: sets up the phone, loads the Logo scene and runs frames while a person acts as
/// on the phone through lines on standard input.
/// Usage: Example [language] [serverUrl] (defaults: English, the server stand-in on 127.0.0.1:8642).
/// </summary>
public static class Program
{
	const string Help = "commands: wait SECONDS | tap OBJECT METHOD | press OBJECT | release OBJECT | type OBJECT TEXT | back | network on|off | show OBJECT | quit";

	public static void Main(string[] args)
	{
		SystemLanguage language = args.Length > 0 ? (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[0], true) : SystemLanguage.English;
		string server = args.Length > 1 ? args[1] : Host.DefaultServerUrl;
		Host.Setup(Path.Combine(AppContext.BaseDirectory, "phone"), language, server);
		Console.WriteLine(Help);

		SceneManager.LoadSceneAsync("Logo");
		Player.Step();
		List<string> popups = new List<string>();
		string line;
		while (!Application.QuitRequested && (line = Console.ReadLine()) != null)
		{
			string[] word = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (word.Length == 0)
				continue;
			try
			{
				if (!Act(word))
					break;
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + e.Message + "  (" + Help + ")");
			}
			ReportPopups(popups);
		}
		// Leaving the app, as a phone tells it.
		Player.ApplicationPause(true);
	}

	static bool Act(string[] word)
	{
		switch (word[0])
		{
		case "wait":
			Player.RunSeconds(float.Parse(word[1], System.Globalization.CultureInfo.InvariantCulture));
			break;
		case "tap":
			Find(word[1]).SendMessage(word[2]);
			Player.Step();
			break;
		case "press":
		case "release":
			Find(word[1]).SendMessage("OnPress", word[0] == "press");
			Player.Step();
			break;
		case "type":
			Find(word[1]).GetComponent<UIInput>().value = string.Join(" ", word, 2, word.Length - 2);
			break;
		case "back":
			Player.PressKey(KeyCode.Escape);
			Player.Step();
			break;
		case "network":
			// The phone's network: off makes Application.internetReachability NotReachable.
			Application.internetReachability = word[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
			break;
		case "show":
			Show(Find(word[1]), "");
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine(Help);
			break;
		}
		return true;
	}

	static GameObject Find(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null)
			throw new ArgumentException("no active object " + name);
		return go;
	}

	// Prints the object's active children and the texts of their labels (a dimmed label is marked; the hero, which has no label, its HP).
	static void Show(GameObject go, string indent)
	{
		UILabel label = go.GetComponent<UILabel>();
		HeroObject hero = go.GetComponent<HeroObject>();
		Console.WriteLine(indent + go.name + (label != null && !string.IsNullOrEmpty(label.text) ? ": " + label.text.Replace("\n", " / ") : "") + (label != null && label.alpha < 1f ? " (dimmed)" : "")
			+ (hero != null ? ": HP " + hero.Stat.HP + "/" + hero.Stat.HPMax : ""));
		for (int i = 0; i < go.transform.childCount; i++)
		{
			GameObject child = go.transform.GetChild(i).gameObject;
			if (child.activeSelf)
				Show(child, indent + "  ");
		}
	}

	static void ReportPopups(List<string> open)
	{
		GameObject parent = GameObject.Find("PopupParent");
		List<string> now = new List<string>();
		for (int i = 0; parent != null && i < parent.transform.childCount; i++)
			now.Add(parent.transform.GetChild(i).gameObject.name.Replace("(Clone)", ""));
		foreach (string name in now)
			if (!open.Contains(name))
				Console.WriteLine("[Popup] " + name + " opened");
		foreach (string name in open)
			if (!now.Contains(name))
				Console.WriteLine("[Popup] " + name + " closed");
		open.Clear();
		open.AddRange(now);
	}
}
