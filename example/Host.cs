using System.IO;
using UnityEngine;

/// <summary>
/// The phone's side of the game: its folders, language and the server the game talks to.
/// </summary>
public static class Host
{
	public const string DefaultServerUrl = "http://127.0.0.1:8642/";

	public static void Setup(string dataFolder, SystemLanguage language, string serverUrl)
	{
		Application.persistentDataPath = Path.Combine(dataFolder, "files");
		Application.temporaryCachePath = Path.Combine(dataFolder, "cache");
		Directory.CreateDirectory(Application.persistentDataPath);
		Directory.CreateDirectory(Application.temporaryCachePath);
		Application.systemLanguage = language;
		Scenes.Register();
		HDNetwork.NetworkManager.instance.DefaultURL = serverUrl;
	}
}
