using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Each test starts from an empty player, fresh game singletons, a fresh phone folder and a fixed random
/// seed. The server URL points at a closed local port (no network) until a test starts the server stand-in.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected GameServer.Server Server;

	protected GameTest() : this(SystemLanguage.English) { }

	protected GameTest(SystemLanguage language)
	{
		Restart(language);
	}

	// A new start of the app on the same phone folder.
	protected void Restart(SystemLanguage language = SystemLanguage.English)
	{
		Player.Reset();
		foreach (Type type in typeof(DataManager).Assembly.GetTypes())
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (f.FieldType == type && !f.IsInitOnly && !f.IsLiteral)
					f.SetValue(null, null);
		UnityEngine.Purchasing.FakeStore.PayPurchases = false;
		UnityEngine.Purchasing.FakeStore.Confirmed.Clear();
		GooglePlaySavedGamesManager.Folder = Path.Combine(Folder, "cloud"); // the account's saved games, beside the phone's folders
		UnityEngine.Random.InitState(1);
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.Setup(Folder, language, Server != null ? Server.Url : "http://127.0.0.1:9/");
	}

	protected void StartServer()
	{
		Server = new GameServer.Server(0);
		Server.Start();
		HDNetwork.NetworkManager.instance.DefaultURL = Server.Url;
	}

	protected static void LoadScene(string name)
	{
		SceneManager.LoadSceneAsync(name);
		Player.Step();
	}

	// The Main scene after its first frame: GameMain.Start has run.
	protected static DataManager StartMain()
	{
		LoadScene("Main");
		return DataManager.instance;
	}

	// The open popup (or other active object) of that type.
	protected static T Open<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	// A popup's appear or disappear animation and the background fade are over.
	protected static void Settle()
	{
		Player.RunSeconds(0.3f);
	}

	protected static T Find<T>(string name) where T : Component
	{
		return GameObject.Find(name).GetComponent<T>();
	}

	protected static string Label(string name)
	{
		return Find<UILabel>(name).text;
	}

	// A player's tap on the named cell or button.
	protected static void Tap(string name)
	{
		GameObject.Find(name).SendMessage("OnClick");
	}

	// The fairy's missiles in flight.
	protected static BonusMissile[] Missiles(DataManager dm)
	{
		return dm.GM.CharacterParent.GetComponentsInChildren<BonusMissile>();
	}

	// The HP the monster in front loses on the hero's next blow, and the seconds that blow took to come.
	protected static (long, float) Blow(DataManager dm)
	{
		Assert.True(Player.RunUntil(() => dm.MonsterAttackList.Count > 0, 600));
		MonsterObject front = dm.MonsterAttackList[0];
		front.Stat.HP = front.Stat.HPMax = 1000000;
		Player.RunUntil(() => front.Stat.HP < front.Stat.HPMax, 90);
		front.Stat.HP = front.Stat.HPMax;
		float start = Time.time;
		Assert.True(Player.RunUntil(() => front.Stat.HP < front.Stat.HPMax, 90));
		return (front.Stat.HPMax - front.Stat.HP, Time.time - start);
	}

	public virtual void Dispose()
	{
		if (Server != null)
			Server.Stop();
		Assert.Empty(Player.Exceptions);
		Player.Reset();
		Directory.Delete(Folder, true);
	}
}
