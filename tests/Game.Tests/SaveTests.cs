/*
 * Checks DataManager's save-file rules against a fresh temporary folder for each test and, in
 * SceneSaveTests, that state survives leaving and restarting the Main scene. SaveDataFile writes
 * SuperSaveData.Data and, on the fifth save, a byte-equal SuperSaveData.Back that a backup load
 * returns. Scene tests save through pause or SaveDataFile, then restart and compare the wave,
 * gold, settings and cloud-loaded values.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	static string NewFolder()
	{
		// A GUID in the name keeps each test's folder apart, so no save file carries over between
		// tests.
		string dir = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new game start on the folder: tables, then the save (as the Main scene does).
	static DataManager Start(string dir, bool backup = false)
	{
		Player.Reset();
		// The network is marked reachable and both the persistent and cache paths point at the
		// folder before DataManager.instance is used, so the files these tests read and check land
		// there.
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.persistentDataPath = Application.temporaryCachePath = dir;
		DataManager dm = DataManager.instance;
		dm.LocalDataRead();
		// The backup flag is set before ReadDataFile, because it decides which file that read
		// loads.
		dm.m_bBackupFileLoadFlag = backup;
		dm.ReadDataFile();
		return dm;
	}

	[Fact]
	public void NoSaveBeforeTheLoadOrWhileNotSaveFlag()
	{
		string dir = NewFolder();
		Player.Reset();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.persistentDataPath = Application.temporaryCachePath = dir;
		DataManager dm = DataManager.instance;
		dm.LocalDataRead();
		// Saving before ReadDataFile must write nothing; after the load, NotSaveFlag still blocks
		// the write until it is cleared.
		dm.SaveDataFile();
		Assert.False(File.Exists(dir + "/SuperSaveData.Data"));

		dm.ReadDataFile();
		dm.NotSaveFlag = true;
		dm.SaveDataFile();
		Assert.False(File.Exists(dir + "/SuperSaveData.Data"));

		dm.NotSaveFlag = false;
		dm.SaveDataFile();
		Assert.True(File.Exists(dir + "/SuperSaveData.Data"));
	}

	[Fact]
	public void BackupEveryFifthSaveAndLoadedOnRequest()
	{
		string dir = NewFolder();
		DataManager dm = Start(dir);
		// Gold tags each save with its number: saves 1 to 4 create no backup, save 5 writes a
		// backup byte-equal to the data file, and save 6 changes only the data file.
		for (int i = 1; i <= 4; i++) { dm.m_nGold = i; dm.SaveDataFile(); }
		Assert.False(File.Exists(dir + "/SuperSaveData.Back"));
		dm.m_nGold = 5;
		dm.SaveDataFile();
		Assert.Equal(File.ReadAllBytes(dir + "/SuperSaveData.Data"), File.ReadAllBytes(dir + "/SuperSaveData.Back"));
		dm.m_nGold = 6;
		dm.SaveDataFile();

		// A normal load returns the latest save's 6, while a backup load returns the 5 from the
		// fifth save.
		Assert.Equal(6, Start(dir).m_nGold);
		Assert.Equal(5, Start(dir, backup: true).m_nGold);
	}
}

public class SceneSaveTests : GameTest
{
	[Fact]
	public void ClearedWaveGoldAndSettingsSurviveLeavingAndRestarting()
	{
		DataManager dm = StartMain();
		// Up to 3000 steps are allowed for wave 1 to be cleared, so there is gold and a new wave
		// number to save.
		Assert.True(Player.RunUntil(() => dm.m_nNowWave == 2, 3000));
		Find<GameMain>("GameMain").PreferencesButtonClick();
		Settle();
		Open<PreferencesPopup>().BGMButtonClick();
		long gold = dm.m_nGold;
		Assert.True(gold > 0);
		// ApplicationPause(true) is the only save trigger before Restart, so the wave, the gold
		// and the BGM-off setting must be written on pause.
		Player.ApplicationPause(true);

		Restart();
		dm = StartMain();
		Assert.Equal(2, dm.m_nNowWave);
		Assert.Equal(gold, dm.m_nGold);
		Assert.False(dm.m_bBGMFlag);
		// The gold label uses thousand separators, matching the #,##0 format.
		Assert.Equal(dm.m_nGold.ToString("#,##0"), Label("GoldLabel"));
	}

	[Fact]
	public void CloudSaveAndLoadFromPreferencesNeedLogin()
	{
		DataManager dm = StartMain();
		dm.m_nGold = 4321;
		dm.m_nHeroAttLevel = 7;
		dm.m_vStoryData[0].bCompleteFlag = true;
		dm.SaveDataFile();
		PreferencesPopup prefs = OpenPreferences();
		// Without a Google login, saving shows the LoginPleaseText message instead of the save
		// popup.
		prefs.SaveDataClick();
		Assert.Equal(HDText.TextManager.instance.GetText("LoginPleaseText"), Open<TextPopup>().TextLabel.text);
		Open<TextPopup>().ClosePopup();
		Settle();

		prefs.GoogleLoginButtonClick();
		prefs.SaveDataClick();
		Settle();
		Open<SaveDataPopup>().SaveClick();
		// Gold is changed after the cloud save, so the load must restore 4321 rather than keep the
		// local value.
		dm.m_nGold = 1;
		prefs.LoadDataClick();
		Assert.Equal(4321, dm.m_nGold);

		// A new install signed in to the same account loads it; the open list shows the loaded level at once.
		Directory.Delete(Path.Combine(Folder, "files"), true);
		Directory.Delete(Path.Combine(Folder, "cache"), true);
		Restart();
		dm = StartMain();
		prefs = OpenPreferences();
		prefs.GoogleLoginButtonClick();
		prefs.LoadDataClick();
		Assert.Equal(4321, dm.m_nGold);
		// The character list and the story bonus already reflect the loaded level and the
		// completed first story.
		Assert.StartsWith("Att Lv.7 ", Label("Character0"));
		Assert.Equal(1f, dm.StoryGoldBonus());
	}

	static PreferencesPopup OpenPreferences()
	{
		Find<GameMain>("GameMain").PreferencesButtonClick();
		Settle();
		return Open<PreferencesPopup>();
	}
}
