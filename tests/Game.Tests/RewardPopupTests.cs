/*
 * Drives the Main scene through the GameTest helpers to check the story, play-time, hurdle and
 * buff-ad reward popups end to end. Each test starts with StartMain and then changes DataManager
 * state or clicks buttons. It then moves the Player clock on and reads both the popup returned by
 * Open<T> and the DataManager fields it should have changed. A popup is closed and Settle is
 * called before the next one is opened, so a later Open<T> returns the newly opened popup.
 */
using DefineEnum;
using UnityEngine;
using Xunit;

public class RewardPopupTests : GameTest
{
	[Fact]
	public void StoryPopupShowsWantedKillsCompletesTheStoryAndShowsAScenario()
	{
		DataManager dm = StartMain();
		// Nineteen kills of monster 0 leave the first story one short of the 20 the label expects,
		// so the complete button must stay hidden.
		for (int i = 0; i < 19; i++)
			dm.AddMonsterKill(0);
		dm.GM.StoryButtonClick();
		StoryPopup popup = Open<StoryPopup>();
		Assert.Equal("19/20", popup.CountLabel.text);
		Assert.False(popup.CompleteButton.activeSelf);
		popup.ClosePopup();
		Settle();

		// The twentieth kill reaches the target, but the bonus still reads +0% until
		// CompleteButtonClick sets the flag; then it reads +1% and the button hides again.
		dm.AddMonsterKill(0);
		dm.GM.StoryButtonClick();
		popup = Open<StoryPopup>();
		Assert.Equal("20/20", popup.CountLabel.text);
		Assert.Equal("Story gold bonus +0%", popup.BonusLabel.text);
		popup.CompleteButtonClick();
		Assert.True(dm.m_vStoryData[0].bCompleteFlag);
		Assert.Equal("Story gold bonus +1%", popup.BonusLabel.text);
		Assert.False(popup.CompleteButton.activeSelf);
		popup.ClosePopup();
		Settle();

		// Wave 101 starts chapter 11, whose scenario (index 1) has three pictures.
		dm.vHudleRewardData[0].bCompleteFlag = true;
		dm.m_nLastPlayWave = 101;
		// The hurdle flag and the last wave are set before Storyinitialize and GoGameWave, so both
		// run on wave 101 state; the popup is checked after one Player.Step.
		dm.Storyinitialize();
		dm.GoGameWave(101);
		Player.Step();
		popup = Open<StoryPopup>();
		Assert.Equal("The road goes on.", popup.TextLabel.text);
		// A scenario popup shows text and pictures but hides the kill counter; the pictures are
		// counted as child sprites whose names begin with ui_story, with a null name treated as
		// empty.
		Assert.False(popup.CountLabel.gameObject.activeSelf);
		Assert.Equal(3, System.Array.FindAll(popup.GetComponentsInChildren<UISprite>(), s => (s.spriteName ?? "").StartsWith("ui_story")).Length);
	}

	[Fact]
	public void ACompletedStorysBonusStaysAfterARestart()
	{
		// CompeleteStory marks the first story done directly; Restart then starts a fresh Main, so
		// the +1% must survive the restart.
		StartMain().CompeleteStory(0);
		Restart();
		StartMain().GM.StoryButtonClick();
		Assert.Equal("Story gold bonus +1%", Open<StoryPopup>().BonusLabel.text);
	}

	[Fact]
	public void PlayRewardIsOfferedOnItsTimeAndTakingItGivesItAndTheNext()
	{
		DataManager dm = StartMain();
		// The first play reward is on the HUD before any time has passed.
		Assert.Equal("Gold x500", dm.GM.PlayRewardLabel.text);
		// A timer just under 60 s plus one step must not open the popup; 0.2 s more crosses the
		// point at which it opens, and the game pauses while it is open.
		dm.PlayRewardTime = 59.9f;
		Player.Step();
		Assert.Null(Open<PlayRewardPopup>());
		Player.RunSeconds(0.2f);
		PlayRewardPopup popup = Open<PlayRewardPopup>();
		Assert.Equal("Gold x500", popup.TextLabel.text);
		Assert.True(dm.m_bGamePause);
		// The back key leaves it: the reward waits to be taken.
		Player.PressKey(KeyCode.Escape);
		Settle();
		// Assert.Same shows that Escape leaves the same popup instance open instead of closing it.
		Assert.Same(popup, Open<PlayRewardPopup>());

		// The gold falls as coins; the popup closes when they have landed.
		long gold = dm.m_nGold;
		popup.OkButtonClick();
		// RunUntil allows up to 300 steps for the coins to land and the popup to close. After that
		// the 500 gold is added, the pause is lifted, timeScale is back to 1 and the HUD shows the
		// next reward.
		Assert.True(Player.RunUntil(() => Open<PlayRewardPopup>() == null, 300));
		Assert.Equal(gold + 500, dm.m_nGold);
		Assert.False(dm.m_bGamePause);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal("MagicStone x5", dm.GM.PlayRewardLabel.text);

		// Each reward waits its own time after the one before.
		dm.PlayRewardTime = 60f;
		Player.Step();
		Open<PlayRewardPopup>().OkButtonClick();
		Assert.Equal(5, dm.m_nMagicStone);
		// After the second reward is taken, the index has moved on to 2.
		Assert.Equal(2, dm.NowPlayRewardIndex);
	}

	[Fact]
	public void ReachingTheHurdleWaveOpensItsRewardPopup()
	{
		DataManager dm = StartMain();
		// Running wave 99's win ceremony for 2.1 s moves play to wave 100, the first hurdle: its
		// popup opens, its flag is set and 30 of drop item 0 are granted.
		dm.m_nNowWave = dm.m_nLastPlayWave = 99;
		dm.m_eGameState = GameState.WINCEREMONY;
		Player.RunSeconds(2.1f);
		Assert.Equal(100, dm.m_nLastPlayWave);
		Assert.StartsWith("Gold x2000000\n", Open<HudleRewardPopup>().TextLabel.text);
		Assert.True(dm.vHudleRewardData[0].bCompleteFlag);
		Assert.Equal(30, dm.GetDroptItemCount(0));
	}

	[Fact]
	public void BuffOfferAdExtendsTheBuffAndASecondTryWaits()
	{
		DataManager dm = StartMain();
		dm.m_eCountryCode = HDCountryCode.KR;
		dm.GM.ClickHideTab();
		dm.UseBuffItem(StoreBuffType.Gold, 29);
		Player.Step();
		Tap("BuffAddPopup4");
		BuffAdPopup popup = Open<BuffAdPopup>();
		Assert.True(popup.WatchButton.activeSelf);
		popup.WatchButtonClick();
		// Watching adds 120 s to the remaining 29 s of the gold buff and counts once, both in the
		// watch counter and in the WatchAD achievement.
		Assert.Equal(29 + 120, dm.m_vStoreBuffData[(int)StoreBuffType.Gold].fTime, 0);
		Assert.Equal(1, dm.m_nWatchAdCount);
		Assert.Equal(1, dm.m_vAchievementData[AchievementConditionType.WatchAD].nRewardConditionCount);
		Settle();

		// A second tap right after the first hides the watch button and shows the wait message, so
		// another ad is offered only after a delay.
		Tap("BuffAddPopup4");
		popup = Open<BuffAdPopup>();
		Assert.False(popup.WatchButton.activeSelf);
		Assert.Equal("The next ad is ready in 5 min.", popup.TextLabel.text);
	}
}
