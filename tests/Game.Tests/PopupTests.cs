/*
 * Exercises the popup manager and the screens built on it. The tests cover the back key, starting
 * from the backup save, text language selection, stacking modes with their render queues and
 * depths, the preferences popup's toggles and links, and the review prompt. Popups are opened
 * through game calls, their animations are waited out with Settle, and their labels, flags and
 * PlayerPrefs are then read.
 */
using System.IO;
using HDPopup;
using UnityEngine;
using Xunit;
using Type = DefineEnum.PopupType;
using Add = DefineEnum.PopupAddType;

public class PopupTests : GameTest
{
	static PopupManager PM { get { return PopupManager.instance; } }

	/// <summary>
	/// Escape is pressed and one frame runs so the key handling sees it.
	/// </summary>
	static void Back()
	{
		Player.PressKey(KeyCode.Escape);
		Player.Step();
	}

	[Fact]
	public void BackKeyClosesTopPopupOrAsksToQuit()
	{
		LoadScene("Title");
		// While the indicator shows, back opens nothing. With it off and no popup open, back
		// brings up the exit popup, and a second back closes it.
		Indicator.instance.SetIndicator(true);
		Back();
		Assert.Equal(0, PM.PopupOpenCount());
		Indicator.instance.SetIndicator(false);
		Back();
		Assert.NotNull(Open<ExitPopup>());
		Back();
		Settle();
		Assert.Equal(0, PM.PopupOpenCount());

		StartMain();
		Find<GameMain>("GameMain").PreferencesButtonClick();
		Back();
		Settle();
		Assert.Null(Open<PreferencesPopup>());
		Back();
		Open<ExitPopup>().OkButtonClick();
		Assert.True(Application.QuitRequested);
	}

	[Fact]
	public void BackupStartLoadsTheBackupSave()
	{
		DataManager dm = DataManager.instance;
		dm.ReadDataFile();
		dm.m_nGold = 777;
		// Saving repeats until the backup file exists with 777 gold. The main save then holds 5,
		// so reading 777 after the backup start shows the backup was loaded.
		while (!File.Exists(Application.persistentDataPath + "/SuperSaveData.Back"))
			dm.SaveDataFile();
		dm.m_nGold = 5;
		dm.SaveDataFile();
		dm.m_eCountryCode = DefineEnum.HDCountryCode.KR;
		LoadScene("Title");
		TitleManager title = Find<TitleManager>("TitleManager");
		Assert.True(title.BackupStartButtonLabel.gameObject.activeSelf);
		title.BackupFileStart();
		Open<BackupLoadPopup>().OkButtonClick();
		Assert.True(Player.RunUntil(() => UnityEngine.SceneManagement.SceneManager.activeSceneName == "Main", 10));
		Player.Step();
		Assert.Equal(777, dm.m_nGold);
	}

	[Fact]
	public void TextsFollowDeviceThenChosenLanguage()
	{
		// The device language picks the first country code, and a key with no text gives an empty
		// string.
		Application.systemLanguage = SystemLanguage.French;
		LoadScene("Logo");
		Assert.Equal(DefineEnum.HDCountryCode.FR, DataManager.instance.m_eCountryCode);
		Assert.Equal("FR Settings", HDText.TextManager.instance.GetText("Popup_Preferences_Title"));
		Assert.Equal("", HDText.TextManager.instance.GetText("NoSuchKey"));

		StartMain();
		GameMain gm = Find<GameMain>("GameMain");
		gm.PreferencesButtonClick();
		// The French label is drawn with a TrueType font, while after the switch to Korean it has
		// none.
		Assert.NotNull(Open<PreferencesPopup>().TitleLabel.trueTypeFont);
		Open<PreferencesPopup>().LanguageButtonClick();
		Open<LanguagePopup>().KoreanButtonClick();
		Settle();
		Assert.Equal(0, PM.PopupOpenCount());
		// Choosing a language closes every popup and stores the code in PlayerPrefs under
		// CountryCode.
		Assert.Equal((int)DefineEnum.HDCountryCode.KR, PlayerPrefs.GetInt("CountryCode"));
		gm.PreferencesButtonClick();
		Assert.Equal("KR Settings", Open<PreferencesPopup>().TitleLabel.text);
		Assert.Null(Open<PreferencesPopup>().TitleLabel.trueTypeFont);

		// Back to the device's own language, whose table the start read first.
		Open<PreferencesPopup>().LanguageButtonClick();
		Open<LanguagePopup>().FrenchButtonClick();
		Assert.Equal("FR Settings", HDText.TextManager.instance.GetText("Popup_Preferences_Title"));
	}

	[Fact]
	public void PopupStackModesDepthsAndLock()
	{
		LoadScene("Title");
		UISprite background = Find<UISprite>("PopupBackground");
		GameObject a = PM.CreatePopup(Type.ExitPopup);
		GameObject b = PM.CreatePopup(Type.EmailSendPopup);
		// The second popup gets a render queue 50 higher and a panel depth 3 higher: 3501 and 15,
		// then 3551 and 18.
		Assert.Equal(new[] { 3501, 15, 3551, 18 }, new[] { a.GetComponent<UIPanel>().startingRenderQueue, a.GetComponent<UIPanel>().depth,
			b.GetComponent<UIPanel>().startingRenderQueue, b.GetComponent<UIPanel>().depth });
		Assert.True(a.GetComponent<PopupBase>().BackgroundObject.activeSelf);
		Player.RunSeconds(0.1f);
		// A tenth of a second into the fade the background is partway (0.2 to 0.4), and once
		// settled it is at 0.7.
		Assert.InRange(background.alpha, 0.2f, 0.4f);
		Settle();
		Assert.Equal(0.7f, background.alpha);
		Assert.Equal(Vector3.one, b.transform.localScale);

		// Push keeps b hidden under c; creation is locked until b is hidden.
		GameObject c = PM.CreatePopup(Type.AppUpdatePopup, Add.Push);
		Assert.False(c.activeSelf);
		Assert.Null(PM.CreatePopup(Type.CouponPopup));
		Settle();
		Assert.True(c.activeSelf);
		Assert.Equal(Vector3.zero, b.transform.localScale);
		// The count is 3 because b stays in the stack, scaled to zero, under c.
		Assert.Equal(3, PM.PopupOpenCount());
		c.GetComponent<PopupBase>().ClosePopup();
		Settle();
		Assert.True(c == null);
		Settle();
		Assert.Equal(Vector3.one, b.transform.localScale);
		// With c destroyed and b scaled back, the next panel depth is 3601, which is 50 above b's
		// queue.
		Assert.Equal(3601, PM.PanelDepth);

		// PrevDelete replaces b with d once b has disappeared.
		GameObject d = PM.CreatePopup(Type.CouponPopup, Add.PrevDelete);
		Settle();
		Assert.True(b == null);
		Assert.True(d.activeSelf);
		// b is removed and d added, so a and d make the count 2.
		Assert.Equal(2, PM.PopupOpenCount());

		PM.CreateTextPopup("hello");
		Assert.Equal("hello", Open<TextPopup>().TextLabel.text);
		Assert.Equal("OK", Open<TextPopup>().OkLabel.text);
		PM.DeleteSelectPopup(Type.CouponPopup);
		Settle();
		Assert.True(d == null);
		// Removing d leaves a and the text popup, so the count stays 2 and the background stays at
		// 0.7.
		Assert.Equal(2, PM.PopupOpenCount());
		Assert.Equal(0.7f, background.alpha);

		PM.CloseAllPopup();
		Settle();
		Assert.Equal(0, PM.PopupOpenCount());
		Assert.Equal(0f, background.alpha);
		Assert.False(PM.TouchBlockingObject.activeSelf);
		// Closing all popups fades the background to 0, hides the touch blocker and leaves the
		// popup parent with no children.
		Assert.Equal(0, PM.PopupParent.transform.childCount);
	}

	[Fact]
	public void PreferencesTogglesAndButtons()
	{
		DataManager dm = StartMain();
		GameMain gm = Find<GameMain>("GameMain");
		HDSound.SoundManager sound = HDSound.SoundManager.instance;
		sound.PlayBGM(HDSound.eSound.GameBGM);
		sound.PlaySound(HDSound.eSound.gold_big, true, 1f);
		// Source 0 is the BGM and source 1 the looping sound, as the later isPlaying check on
		// index 0 relies on.
		AudioSource[] sources = sound.GetComponentsInChildren<AudioSource>();
		// A notification is scheduled so that turning push off can be seen to clear the schedule.
		SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification("t", "m", 60);
		gm.PreferencesButtonClick();
		PreferencesPopup p = Open<PreferencesPopup>();
		Assert.Equal("ID : " + SystemInfo.deviceUniqueIdentifier, p.IDLabel.text);
		Assert.Equal("Music", p.BGMLabel.text);

		p.BGMButtonClick();
		p.SoundButtonClick();
		p.NotiButtonClick();
		Assert.False(dm.m_bBGMFlag || dm.m_bSoundFlag || dm.m_bPushNotificationFlag);
		Assert.False(sources[0].isPlaying || sources[1].isPlaying);
		Assert.Empty(SA_Singleton<AndroidNotificationManager>.Instance.Scheduled);
		foreach (UISprite s in new[] { p.BGMSprite, p.SoundSprite, p.PushSprite })
			Assert.Equal("ui_setting_5", s.GetComponent<UIButton>().normalSprite);
		Assert.True(p.BGMOffLabel.activeSelf && !p.BGMOnLabel.activeSelf);
		p.BGMButtonClick();
		Assert.True(sources[0].isPlaying);
		Assert.Equal("ui_setting_6", p.BGMSprite.spriteName);

		// Showing leaderboards and achievements is observable here only as console lines, so the
		// console is captured around those calls and restored before any assert.
		StringWriter log = new StringWriter();
		TextWriter stdout = System.Console.Out;
		System.Console.SetOut(log);
		p.GoogleLoginButtonClick();
		p.RankingButtonClick();
		p.AchievementClick();
		p.ReviewButtonClick();
		System.Console.SetOut(stdout);
		Assert.True(HDSocial.SocialManager.instance.m_bLoginFlag);
		Assert.Contains("leaderboards shown", log.ToString());
		Assert.Contains("achievements shown", log.ToString());
		Assert.Contains("market://details?id=com.example.heroprotect", Application.OpenedURLs);

		p.CouponButtonClick();
		Assert.NotNull(Open<CouponPopup>());
		// OK with an empty field leaves the network indicator off.
		Open<CouponPopup>().OkButtonClick();
		Assert.False(Indicator.instance.m_bIndicatorFlag);
		Open<CouponPopup>().ClosePopup();
		Settle();
		p.LanguageButtonClick();
		Assert.NotNull(Open<LanguagePopup>());

		// The magic stone button closes the popups and switches to the store tab.
		p.MagicStoneButtonClick();
		Settle();
		Assert.True(gm.StoreToggleObject.value);
		Assert.Equal(DefineEnum.ActiveTabType.Store, dm.m_eActiveTabType);
		Assert.Equal(0, PM.PopupOpenCount());
	}

	[Fact]
	public void ReviewPromptCountsRewardsAndLinks()
	{
		DataManager dm = StartMain();
		GameMain gm = Find<GameMain>("GameMain");
		// Each Next press counts one showing and the third marks the prompt complete, after which
		// opening it again shows nothing.
		for (int i = 1; i <= 3; i++)
		{
			gm.ReviewPopupOpen();
			Assert.Equal(i, dm.nReviewPopupActiveCount);
			Open<ReviewPopup>().NextButtonClick();
			Settle();
			Assert.Equal(i == 3, dm.bReviewPopupCompleteFlag);
		}
		gm.ReviewPopupOpen();
		Assert.Equal(0, PM.PopupOpenCount());

		dm.bReviewPopupCompleteFlag = false;
		gm.ReviewPopupOpen();
		long gold = dm.m_nGold;
		// No Fun pays 10000 gold, marks the prompt complete and saves at once. It then leads to
		// the email popup, whose OK opens a mailto link.
		Open<ReviewPopup>().NoFunButtonClick();
		Assert.Equal(gold + 10000, dm.m_nGold);
		Assert.True(dm.bReviewPopupCompleteFlag);
		Assert.True(File.Exists(Application.persistentDataPath + "/SuperSaveData.Data"));
		Settle();
		Assert.Null(Open<ReviewPopup>());
		Open<EmailSendPopup>().OkButtonClick();
		Assert.StartsWith("mailto:", Application.OpenedURLs[0]);
		Settle();
		Assert.Equal(0, PM.PopupOpenCount());

		dm.bReviewPopupCompleteFlag = false;
		gm.ReviewPopupOpen();
		Open<ReviewPopup>().RateButtonClick();
		Assert.Equal("market://details?id=com.example.gowar", Application.OpenedURLs[1]);
		// Leaving for the market and coming back, a pause then a resume, closes the review popup
		// and shows the reward text.
		Player.ApplicationPause(true);
		Player.ApplicationPause(false);
		Settle();
		Assert.Null(Open<ReviewPopup>());
		Assert.Equal("10000보상을 받았습니다", Open<TextPopup>().TextLabel.text);
	}
}
