using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using HDSocial;
using UnityEngine;
using Xunit;

public class SaveTests
{
	static string NewFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	// A new game start on the folder: tables, then the save (as the Main scene does).
	static DataManager Start(string dir, bool login = false, bool backup = false)
	{
		Player.Reset();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.persistentDataPath = Application.temporaryCachePath = dir;
		DataManager dm = DataManager.instance;
		dm.LocalDataRead();
		if (login) SocialManager.instance.Login(DefineEnum.SocialType.GooglePlay);
		dm.m_bBackupFileLoadFlag = backup;
		dm.ReadDataFile();
		return dm;
	}

	static object Private(DataManager dm, string name)
	{
		return typeof(DataManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dm);
	}

	// Sets every saved field away from its new-game value.
	static void Fill(DataManager dm)
	{
		dm.m_bFirstPlayFlag = false;
		dm.m_nGold = 12345678901; dm.m_nMagicStone = 77; dm.m_nAccMagicStone = 88; dm.m_nNowWave = 1234; dm.m_nAccGold = 99999999999;
		dm.m_nDeathAfterLiveCount = 1; dm.m_nTouchHealCount = 2; dm.m_nDeathCount = 3; dm.m_nSkillUseCount = 4; dm.m_nCharacterUpgradeCount = 5;
		dm.m_nSkillUpgradeCount = 6; dm.m_nMonsterKillCount = 7; dm.m_nGetItemCount = 8; dm.m_nTreasureBoxGetCount = 9; dm.m_nEquipmentUpgradeCount = 10;
		dm.m_nWatchAdCount = 11; dm.m_nMonsterKillScore = 12; dm.m_nLastPlayWave = 1240;
		dm.m_nHeroAttLevel = 21; dm.m_nHeroSwordLevel = 22; dm.m_nHeroHpLevel = 23; dm.m_nHeroDefLevel = 24; dm.m_nHeroCriticalLevel = 25; dm.m_nHeroRecoveryLevel = 26;
		dm.TotalPlayTime = 3600; dm.m_bBGMFlag = false; dm.m_bSoundFlag = false; dm.m_bPushNotificationFlag = false; dm.m_nFreeRevivalCount = 3;
		for (int i = 0; i < dm.m_vEquipStorage.Count; i++) dm.m_vEquipStorage[(DefineEnum.EquipmentType)i] = 30 + i;
		dm.m_nAchievementCompleteCount = 4;
		foreach (DefineStruct.AchievementInfo a in dm.m_vAchievementData.Values) { a.nOrder = 2; a.nRewardConditionCount = 5; a.nRewardConditionCountMax = 50; a.bCompleteFlag = a.nIndex % 2 == 0; }
		dm.Storyinitialize();
		for (int i = 0; i < dm.m_vStoryData.Count; i++) { dm.m_vStoryData[i].nWantedNowCount = i; dm.m_vStoryData[i].bCompleteFlag = dm.m_vStoryData[i].bStoryScenePlayFlag = i < 5; }
		for (int i = 0; i < dm.m_vMonsterDeathCountData.Count; i++) dm.m_vMonsterDeathCountData[i] = i + 1;
		foreach (DefineStruct.HeroSkillData s in dm.m_vHeroSkillData) { s.nSkillLevel = 3; s.bSkillUnlockStateFlag = true; }
		foreach (DefineStruct.DropItemInfo item in dm.m_vHeroItemData) item.nItemCount = 6;
		for (int i = 0; i < dm.m_vStoreBuffData.Length; i++) { dm.m_vStoreBuffData[i].fTime = 12.5f; dm.m_vStoreBuffData[i].bUseFlag = true; }
		foreach (DefineStruct.FairyInfo f in dm.vAttackerFairyInfo) f.ePurchaseState = DefineEnum.FairyState.Open;
		foreach (DefineStruct.FairyInfo f in dm.vHealerFairyInfo) f.ePurchaseState = DefineEnum.FairyState.Open;
		foreach (DefineStruct.PlayRewardData r in dm.m_vPlayRewardData) r.bRewardCompleteFlag = true;
		dm.PlayRewardTime = 120; dm.nReviewPopupActiveCount = 2; dm.bReviewPopupCompleteFlag = true;
		for (int i = 0; i < dm.m_vStoreBuffAddData.Length; i++) { dm.m_vStoreBuffAddData[i] = i + 1; dm.m_vStoreBuffActiveFlag[i] = true; }
		foreach (DefineStruct.SkillUsedInfo s in dm.vSkillUsedInfo.Values) { s.eNowUsedState = (DefineEnum.SkillUseDataSaveState)1; s.nWaitTime = 9; }
		for (int i = 0; i < dm.m_bTutorialProgress.Length; i++) dm.m_bTutorialProgress[i] = true;
		foreach (DefineStruct.HudleRewardData h in dm.vHudleRewardData) h.bCompleteFlag = true;
		foreach (DefineStruct.PackageProductData p in dm.vPackageProductData) p.bPackageBuyFlag = true;
		foreach (DefineStruct.GPAchievementInfo g in dm.vGPAchievementInfo) g.bCompleteFlag = true;
		typeof(DataManager).GetField("m_strCouponDataMD5", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(dm, "0123456789abcdef0123456789abcdef");
		((Dictionary<int, string>)Private(dm, "vCouponUseData"))[0] = "쿠폰CODE";
		for (int i = 0; i < dm.AdLimitTimeDate.Length; i++) dm.AdLimitTimeDate[i] = new DateTime(2024, 1, 2 + i, 3, 4, 5);
	}

	[Fact]
	public void J23_EverySectionSurvivesARestart()
	{
		string dir = NewFolder();
		DataManager dm = Start(dir);
		Assert.True(dm.vHudleRewardData.Count > 0 && dm.vPackageProductData.Count > 0 && dm.vAttackerFairyInfo.Count > 0 && dm.m_vPlayRewardData.Count > 0);
		Fill(dm);
		dm.SaveDataFile();
		byte[] saved = File.ReadAllBytes(dir + "/SuperSaveData.Data");

		dm = Start(dir);
		// The state written again from what was read gives the same bytes: every field came back.
		Assert.Equal(saved, dm.GetSaveData(false));
		Assert.Equal(12345678901, dm.m_nGold);
		Assert.Equal(1234, dm.m_nNowWave);
		Assert.Equal(2, dm.m_nTotalLevel);
		Assert.Equal(124, dm.m_vStoryData.Count);
		Assert.True(dm.m_vStoryData[4].bCompleteFlag && !dm.m_vStoryData[5].bCompleteFlag);
		Assert.Equal(12.5f, dm.m_vStoreBuffData[0].fTime, 3);
		Assert.Equal("쿠폰CODE", ((Dictionary<int, string>)Private(dm, "vCouponUseData"))[0]);
		Assert.True(dm.isUsedCoupon("쿠폰CODE"));
	}

	[Fact]
	public void J23_NoSaveBeforeTheLoadOrWhileNotSaveFlag()
	{
		string dir = NewFolder();
		Player.Reset();
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.persistentDataPath = Application.temporaryCachePath = dir;
		DataManager dm = DataManager.instance;
		dm.LocalDataRead();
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
		for (int i = 1; i <= 4; i++) { dm.m_nGold = i; dm.SaveDataFile(); }
		Assert.False(File.Exists(dir + "/SuperSaveData.Back"));
		dm.m_nGold = 5;
		dm.SaveDataFile();
		Assert.Equal(File.ReadAllBytes(dir + "/SuperSaveData.Data"), File.ReadAllBytes(dir + "/SuperSaveData.Back"));
		dm.m_nGold = 6;
		dm.SaveDataFile();

		Assert.Equal(6, Start(dir).m_nGold);
		Assert.Equal(5, Start(dir, backup: true).m_nGold);
	}

	[Fact]
	public void CloudSaveRestoresEverySectionOnANewInstall()
	{
		string dir = NewFolder();
		DataManager dm = Start(dir);
		Fill(dm);
		dm.SaveDataFile();
		SocialManager.instance.ActionNewGameSaveRequest();
		Assert.False(Directory.Exists(dir + "/SavedGames"));

		SocialManager.instance.Login(DefineEnum.SocialType.GooglePlay);
		Assert.True(SocialManager.instance.m_bLoginFlag);
		SocialManager.instance.ActionNewGameSaveRequest();

		// A new install: the local save is gone, the cloud keeps its copy; the load's automatic upload must not replace it.
		File.Delete(dir + "/SuperSaveData.Data");
		dm = Start(dir, login: true);
		Assert.True(SocialManager.instance.ShadowSaveFlag);
		Assert.Equal(0, dm.m_nGold);
		SocialManager.instance.GooglePlayDataLoad();

		Assert.Equal(12345678901, dm.m_nGold);
		Assert.Equal(1234, dm.m_nNowWave);
		Assert.Equal(23, dm.m_nHeroHpLevel);
		Assert.Equal(33, dm.m_vEquipStorage[DefineEnum.EquipmentType.Helmet]);
		Assert.True(dm.m_vAchievementData[0].bCompleteFlag);
		Assert.False(dm.m_bBGMFlag);
		Assert.True(dm.vGPAchievementInfo[0].bCompleteFlag);
		// The cloud reader skips magic stones, coupons and ad dates.
		Assert.Equal(0, dm.m_nMagicStone);

		// The local save now holds the cloud's state.
		Assert.Equal(12345678901, Start(dir).m_nGold);
	}
}

public class SceneSaveTests : GameTest
{
	[Fact]
	public void J23_ClearedWaveGoldAndSettingsSurviveLeavingAndRestarting()
	{
		DataManager dm = StartMain();
		Assert.True(Player.RunUntil(() => dm.m_nNowWave == 2, 3000));
		Find<GameMain>("GameMain").PreferencesButtonClick();
		Settle();
		Open<PreferencesPopup>().BGMButtonClick();
		long gold = dm.m_nGold;
		Assert.True(gold > 0);
		Player.ApplicationPause(true);

		Restart();
		dm = StartMain();
		Assert.Equal(2, dm.m_nNowWave);
		Assert.Equal(gold, dm.m_nGold);
		Assert.False(dm.m_bBGMFlag);
		Assert.Equal(dm.m_nGold.ToString("#,##0"), Find<UILabel>("GoldLabel").text);
	}

	[Fact]
	public void J24_CloudSaveAndLoadFromPreferencesNeedLogin()
	{
		DataManager dm = StartMain();
		dm.m_nGold = 4321;
		dm.m_nHeroAttLevel = 7;
		dm.SaveDataFile();
		PreferencesPopup prefs = OpenPreferences();
		prefs.SaveDataClick();
		Assert.Equal(DrateLio.TextManager.instance.GetText("LoginPleaseText"), Open<TextPopup>().TextLabel.text);
		Open<TextPopup>().ClosePopup();
		Settle();

		prefs.GoogleLoginButtonClick();
		prefs.SaveDataClick();
		Settle();
		Open<SaveDataPopup>().SaveClick();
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
		Assert.StartsWith("Att Lv.7 ", Find<UILabel>("Character0").text);
	}

	static PreferencesPopup OpenPreferences()
	{
		Find<GameMain>("GameMain").PreferencesButtonClick();
		Settle();
		return Open<PreferencesPopup>();
	}
}
