// Stands in for Stan's Android Native GooglePlaySavedGamesManager: a saved game is a file in the account's folder under Folder,
// outside the phone's data folder (the signed-in account is the machine user's), reached only when signed in.
using System;
using System.IO;
using UnityEngine;

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	// Answers LoadSnapshot: the saved bytes, or null (not signed in, or no such saved game).
	public event Action<byte[]> ActionGameSaveLoaded;

	// The cloud: a new install signed in to the same account finds what another saved.
	public static string Folder = Path.Combine(Path.GetTempPath(), "GooglePlaySavedGames");

	static string PathOf(string name) { return Path.Combine(Folder, Environment.UserName, name); }

	public bool CreateNewSnapshot(string name, byte[] data)
	{
		if (!GooglePlayConnection.Instance.IsConnected)
		{
			Debug.Log("[GooglePlay] save '" + name + "' failed: not signed in");
			return false;
		}
		Directory.CreateDirectory(Path.GetDirectoryName(PathOf(name)));
		File.WriteAllBytes(PathOf(name), data);
		Debug.Log("[GooglePlay] saved '" + name + "' (" + data.Length + " bytes)");
		return true;
	}

	public void LoadSnapshot(string name)
	{
		byte[] data = null;
		if (GooglePlayConnection.Instance.IsConnected && File.Exists(PathOf(name))) data = File.ReadAllBytes(PathOf(name));
		Debug.Log("[GooglePlay] load '" + name + "': " + (data == null ? "nothing" : data.Length + " bytes"));
		if (ActionGameSaveLoaded != null) ActionGameSaveLoaded(data);
	}
}
