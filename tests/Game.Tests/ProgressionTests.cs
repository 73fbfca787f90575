/*
 * Checks progression rules in the running Main scene: gold bonuses and labels, stat and skill
 * upgrade costs and automatic buying, achievement tiers and titles, wanted kills and story flags,
 * timed store buffs, fairies, and play rewards. Most tests set DataManager fields directly, call
 * one game method and compare the resulting numbers and label texts. Player advances time where
 * buffs, popups or flying coins need frames.
 */
using System.Collections.Generic;
using DefineEnum;
using UnityEngine;
using Xunit;

public class ProgressionTests : GameTest
{
	[Fact]
	public void GoldBonusesLabelsPotionMarkerAndGoldAchievement()
	{
		DataManager dm = StartMain();
		dm.m_vHeroSkillData[9].bSkillUseFlag = true;
		dm.m_vHeroSkillData[9].fSkillAbility = 0.5f;
		dm.m_vStoryData[0].nBonusGold = 50;
		dm.CompeleteStory(0);
		dm.UseBuffItem(StoreBuffType.Gold, 60);
		dm.AddGold(100);
		// 100 + 50 (skill 9) = 150, + 75 (story 50%) = 225, doubled by the gold buff.
		Assert.Equal(450, dm.m_nGold);
		// StoreAndAchievAddGold adds the plain amount with no bonus, so 450 + 9550 = 10000. It
		// also counts toward GetTotalGold, whose first target is met and pops.
		dm.StoreAndAchievAddGold(9550);
		Assert.Equal("10,000", Label("GoldLabel"));
		Assert.Equal(10000, dm.m_vAchievementData[AchievementConditionType.GetTotalGold].nRewardConditionCount);
		Assert.True(dm.AchievementPopFlag);
		Assert.Equal("GetTotalGold 1", Label("AchievementPopLabel"));
		dm.UseGold(4000);
		// Gold labels use thousands separators: 10,000 and then 6,000 after spending 4000.
		Assert.Equal("6,000", Label("GoldLabel"));

		dm.UseMagicStone(5);
		// Spending 5 stones with none held leaves 0.
		Assert.Equal(0, dm.m_nMagicStone);
		dm.AddMagicStone(7, true);
		// The potion marker's X is hidden while stones are held and shows again once they reach 0.
		Assert.False(dm.GM.PosionButtonX.activeSelf);
		Assert.Equal(7, dm.m_vAchievementData[AchievementConditionType.BuyMagicStone].nRewardConditionCount);
		dm.UseMagicStone(7);
		Assert.Equal("0", Label("MagicStoneLabel"));
		Assert.True(dm.GM.PosionButtonX.activeSelf);
	}

	[Fact]
	public void StatCellTapsSpendGoldRaiseTheStatAndUnlockASkill()
	{
		DataManager dm = StartMain();
		dm.StoreAndAchievAddGold(60);
		// The tip timers are preset so the test can show that an upgrade restarts only the tip
		// whose turn it is.
		dm.FairyTipTime[(int)FairyTipType.AttackLevelUp] = dm.FairyTipTime[(int)FairyTipType.HpLevelUp] = 50f;
		dm.m_fFiaryTipOpenTime = 3f;
		Tap("Character0");
		Tap("Character0");
		// Levels start at 0: 20 then 30 gold.
		Assert.Equal(2, dm.m_nHeroAttLevel);
		Assert.Equal(10, dm.m_nGold);
		// Two attack levels give 24 attack and unlock skill 0, and the label shows level 2 with
		// the next cost of 40.
		Assert.Equal(24f, dm.HeroManager[0].Stat.Att);
		Assert.True(dm.m_vHeroSkillData[0].bSkillUnlockStateFlag);
		Assert.Equal(2, dm.m_vAchievementData[AchievementConditionType.CharacterUpgrade].nRewardConditionCount);
		Assert.Equal("Att Lv.2 (40)", Label("Character0"));
		// With 10 gold left, the sword cell is dimmed to 0.5 and tapping it buys nothing.
		Assert.Equal(0.5f, Find<UILabel>("Character1").alpha);

		// The attack tip (the one in turn) waits anew; the others keep their time.
		Assert.Equal(new[] { 0f, 50f, 0f }, new[] { dm.FairyTipTime[(int)FairyTipType.AttackLevelUp], dm.FairyTipTime[(int)FairyTipType.HpLevelUp], dm.m_fFiaryTipOpenTime });
		Tap("Character1");
		Assert.Equal(0, dm.m_nHeroSwordLevel);
	}

	[Fact]
	public void UpgradeCostsAndHowManyASumBuys()
	{
		DataManager dm = StartMain();
		// Attack cost rises by 10 per level from 20. Three levels cost 20 + 30 + 40 = 90, so 100
		// gold buys 3 while 19 buys none.
		Assert.Equal(new[] { 20, 30, 40 }, new[] { dm.GetHeroStatToUpgradeCostData(HeroStatType.Att, 0), dm.GetHeroStatToUpgradeCostData(HeroStatType.Att, 1), dm.GetHeroStatToUpgradeCostData(HeroStatType.Att, 2) });
		Assert.Equal(90, dm.GetHowManyGoldStatUpgrade(HeroStatType.Att, 3));
		Assert.Equal(3, dm.GetHowManyStatUpgradeToGold(HeroStatType.Att, 100));
		Assert.Equal(0, dm.GetHowManyStatUpgradeToGold(HeroStatType.Att, 0));
		Assert.Equal(0, dm.GetHowManyStatUpgradeToGold(HeroStatType.Att, 19));
		// The second argument counts levels from the current one: at critical level 175, offsets
		// 0, 1 and 501 cost 19070, 19180 and 221680.
		dm.m_nHeroCriticalLevel = 175;
		Assert.Equal(19070, dm.GetHeroStatToUpgradeCostData(HeroStatType.CtPower, 0));
		Assert.Equal(19180, dm.GetHeroStatToUpgradeCostData(HeroStatType.CtPower, 1));
		Assert.Equal(221680, dm.GetHeroStatToUpgradeCostData(HeroStatType.CtPower, 501));
	}

	[Fact]
	public void AutoUpgradeBuysTheCheapestStatFirst()
	{
		DataManager dm = StartMain();
		dm.m_nLastPlayWave = 3;
		// 34 gold covers exactly two 17-gold upgrades. The character tab's new marker shows while
		// an upgrade is affordable and clears at 0 gold.
		dm.StoreAndAchievAddGold(34);
		Assert.True(dm.NewButtonObject[(int)GameNewButtonUIType.CHARACTER].activeSelf);
		// Hp and Heal cost 17; Hp comes first in the order, then Heal is the cheapest.
		dm.GM.HeroStatAutoUpgradeButtonClick();
		Assert.Equal("Hp Lv.1 (25)", Label("Character2"));
		Assert.Equal(new[] { 0, 0, 1, 0, 0, 1 }, new[] { dm.m_nHeroAttLevel, dm.m_nHeroSwordLevel, dm.m_nHeroHpLevel, dm.m_nHeroDefLevel, dm.m_nHeroCriticalLevel, dm.m_nHeroRecoveryLevel });
		Assert.Equal(0, dm.m_nGold);
		// Both purchases, Hp and then Recovery, add to m_nCharacterUpgradeCount.
		Assert.Equal(2, dm.m_nCharacterUpgradeCount);
		Assert.False(dm.NewButtonObject[(int)GameNewButtonUIType.CHARACTER].activeSelf);
	}

	[Fact]
	public void SkillsUnlockByStatLevelAndUpgradeCheapestFirst()
	{
		DataManager dm = StartMain();
		int refreshed = 0;
		dm.SkillButtonRefreshCallback += () => refreshed++;
		dm.CharacterStatLevelUp(HeroStatType.Att, 5);
		dm.CheckSkillUnlock();
		// The level-up and the explicit unlock check together give two refreshes. Attack level 5
		// unlocks skill 1 but not skill 6.
		Assert.Equal(2, refreshed);
		Assert.True(dm.m_vHeroSkillData[1].bSkillUnlockStateFlag);
		Assert.False(dm.m_vHeroSkillData[6].bSkillUnlockStateFlag);

		dm.m_eActiveTabType = ActiveTabType.Skill;
		dm.StoreAndAchievAddGold(240);
		// With the skill tab active, arriving gold redraws the skill cells at full alpha.
		Assert.Equal(1f, Find<UILabel>("Skill0").alpha);
		Tap("Skill0");
		Assert.Equal(1, dm.m_vHeroSkillData[0].nSkillLevel);
		// One level of skill 0 costs 60 (240 leaves 180), raises its next cost to 180 and its
		// ability to 1.4.
		Assert.Equal(180, dm.m_vHeroSkillData[0].nSkillUpCost);
		Assert.Equal(1.4f, dm.m_vHeroSkillData[0].fSkillAbility, 3);
		Assert.Equal("Power Up Lv.1 (180)", Label("Skill0"));
		Assert.True(dm.AchievementPopFlag);
		// 180 gold left: skill 1 (120) is cheaper than skill 0 (180); then 60 buys nothing.
		dm.GM.SkillAutoUpgradeButtonClick();
		Assert.Equal(new[] { 1, 1 }, new[] { dm.m_vHeroSkillData[0].nSkillLevel, dm.m_vHeroSkillData[1].nSkillLevel });
		Assert.Equal(60, dm.m_nGold);

		// At level 8, an upgrade to 9 is refused, and with 60 gold no skill counts as upgradable.
		dm.m_vHeroSkillData[0].nSkillLevel = 8;
		Assert.False(dm.SkillUpgrade(0, 9));
		Assert.False(dm.isSkillUpgradePossible());
	}

	[Fact]
	public void AchievementTargetPopsAndItsRewardChainsToTheNextTier()
	{
		DataManager dm = StartMain();
		// Being logged in makes the first MonsterKill tier also unlock ACH_1 on the Play Games
		// manager.
		HDSocial.SocialManager.instance.m_bLoginFlag = true;
		for (int i = 0; i < 10; i++)
			dm.UpAddAchievementCount(AchievementConditionType.MonsterKill);
		Assert.Contains("ACH_1", SA_Singleton<GooglePlayManager>.Instance.UnlockedAchievements);
		Assert.True(dm.AchievementPopFlag);
		Assert.Equal("MonsterKill 1", Label("AchievementPopLabel"));
		Assert.True(dm.NewButtonObject[(int)GameNewButtonUIType.ACHIEVEMENT].activeSelf);
		Player.Step();
		Assert.Equal("MonsterKill 1 10/10", Label("Achievement0"));
		// The achievement pop label hides after about two seconds.
		Player.RunSeconds(2.1f);
		Assert.False(dm.AchievementPopFlag);
		Assert.False(dm.GM.AchievementPopLabel.gameObject.activeSelf);

		// One watched ad meets WatchAD's target, so the single claim collects two achievements.
		dm.m_nWatchAdCount = 1;
		long gold = dm.m_nGold;
		dm.GetCompleteAchievement(dm.gameObject);
		Player.RunSeconds(2f);
		// MonsterKill pays 100 gold, WatchAD 5 stones, as flying coins; each claim counts towards AchievementClear.
		Assert.Equal(gold + 100, dm.m_nGold);
		Assert.Equal(5, dm.m_nMagicStone);
		Assert.Equal(2, dm.m_vAchievementData[AchievementConditionType.MonsterKill].nOrder);
		// MonsterKill moves on to its order-2 row, whose target is 50.
		Assert.Equal(50, dm.m_vAchievementData[AchievementConditionType.MonsterKill].nRewardConditionCountMax);
		Assert.Equal(2, dm.m_nAchievementCompleteCount);
		Assert.False(dm.NewButtonObject[(int)GameNewButtonUIType.ACHIEVEMENT].activeSelf);
	}

	[Fact]
	public void LastTierCompletesAndTitlesFollowTheCount()
	{
		DataManager dm = StartMain();
		// Death is put on its order-5 row, here treated as the last tier. 100 deaths meet it, and
		// the claim pays 2500 gold.
		dm.m_vAchievementData[AchievementConditionType.Death] = dm.vAchievementInfo.Find(a => a.nIndex == 2 && a.nOrder == 5);
		dm.m_nDeathCount = 100;
		dm.GetCompleteAchievement(dm.gameObject, false);
		Assert.True(dm.GetAchievementCompleteFlag(AchievementConditionType.Death));
		Assert.Equal(2500, dm.m_nGold);
		// A second claim pays nothing more, and finishing the last tier leaves
		// m_nAchievementCompleteCount at 0.
		dm.GetCompleteAchievement(dm.gameObject, false);
		Assert.Equal(2500, dm.m_nGold);
		Assert.Equal(0, dm.m_nAchievementCompleteCount);

		// Thresholds 0, 2, 5, 10: the title string names the last reached, GetAchievementTitle the next.
		dm.m_nAchievementCompleteCount = 3;
		Assert.Equal("Title_1", dm.GetAchievementTitleString());
		Assert.Equal(5, dm.GetAchievementTitle().nNeedAchievementCount);
		dm.m_nAchievementCompleteCount = 5;
		Assert.Equal("Title_2", dm.GetAchievementTitleString());
		// Past the last threshold both name the last title.
		dm.m_nAchievementCompleteCount = 100000;
		Assert.Equal("Title_7", dm.GetAchievementTitleString());
		Assert.Equal(100000, dm.GetAchievementTitle().nNeedAchievementCount);
	}

	[Fact]
	public void WantedKillsCompletionBonusAndScenarioFlags()
	{
		DataManager dm = StartMain();
		for (int i = 0; i < 25; i++)
			dm.AddMonsterKill(0);
		// 25 kills cap the mission count at 20, shown as 100 percent.
		Assert.Equal(20, dm.GetStoryMissionCount(0));
		Assert.Equal(100, dm.GetStoryMissionPercent(0));
		dm.m_nLastPlayWave = 101;
		dm.Storyinitialize();
		// Story setup at last wave 101 yields 11 entries, and completing entries 0 and 3 gives a
		// gold bonus of 2.0.
		Assert.Equal(11, dm.m_vStoryData.Count);
		dm.CompeleteStory(0);
		dm.CompeleteStory(3);
		Assert.Equal(2f, dm.StoryGoldBonus(), 3);

		// Before the wave moves no scene is due, and -1 means none.
		Assert.Equal(-1, dm.GetShowStoryFlag());
		dm.m_nNowWave = 101;
		// Wave 101 opens entry 10 (scenario 2): first the scene of the entry before, then its own.
		Assert.Equal(1, dm.GetShowStoryFlag());
		Assert.Equal(1, dm.GetShowStoryFlag());
		Assert.Equal(-1, dm.GetShowStoryFlag());
	}

	[Fact]
	public void BuffsSwitchTheirEffectOnAndOffWhenTheTimeRunsOut()
	{
		DataManager dm = StartMain();
		dm.UseBuffItem(StoreBuffType.GameSpeed, 2);
		dm.UseBuffItem(StoreBuffType.AutoSword, 2);
		dm.UseBuffItem(StoreBuffType.AutoHeal, 1);
		dm.UseBuffItem(StoreBuffType.AutoSkill, 1);
		Assert.Equal(2f, dm.GameSpeed);
		// Auto sword holds the attack touch, and auto heal and auto skill switch on with their
		// buffs.
		Assert.True(dm.m_bAttackButtonFlag && dm.GM.m_bAutoHeal && dm.AutoSkillCheckFlag);
		Assert.Equal(GameTouchState.Attack, dm.m_eGameTouchState);
		Player.Step();
		Assert.Equal("00:01", Label("BuffButtonTimeLabel3"));
		// After 1.1 seconds the 1-second buffs are off while the 2-second ones hold. A second
		// later those end too, returning speed to 1 and the touch state to None.
		Player.RunSeconds(1.1f);
		Assert.False(dm.GM.m_bAutoHeal || dm.AutoSkillCheckFlag);
		Assert.Equal(2f, dm.GameSpeed);
		Player.RunSeconds(1f);
		Assert.Equal(1f, dm.GameSpeed);
		Assert.False(dm.m_bAttackButtonFlag);
		Assert.Equal(GameTouchState.None, dm.m_eGameTouchState);
		Assert.Equal("OFF", Label("BuffButtonTimeLabel3"));
		Assert.False(dm.m_vStoreBuffData[(int)StoreBuffType.GameSpeed].bUseFlag);
	}

	[Fact]
	public void AutoAttackKeepsFiringAndTheAutoHealHealsBesideIt()
	{
		DataManager dm = StartMain();
		HeroObject hero = dm.HeroManager[0];
		// Invincibility keeps the hero alive through the long runs below.
		CommonHeader.GetInstance().HeroInvincibility = true;
		dm.UseBuffItem(StoreBuffType.AutoSword, 5);
		dm.UseBuffItem(StoreBuffType.AutoHeal, 5);
		HashSet<BonusMissile> missiles = new HashSet<BonusMissile>();
		// The predicate only gathers missiles and returns false, so RunUntil uses its whole limit
		// of 90.
		System.Func<bool> fly = () => { missiles.UnionWith(Missiles(dm)); return false; };
		Player.RunUntil(fly, 90);
		Assert.True(missiles.Count >= 3);

		// The held attack keeps the touch, and a heal button let go leaves the auto heal on.
		GameObject.Find("HealButton").SendMessage("OnPress", true);
		GameObject.Find("HealButton").SendMessage("OnPress", false);
		Assert.Equal(GameTouchState.Attack, dm.m_eGameTouchState);
		hero.Stat.HP = 50;
		Player.RunSeconds(1f);
		Assert.True(hero.Stat.HP > 50);

		// Once the buffs end, no more volleys and no more healing.
		Player.RunSeconds(1.5f);
		missiles.Clear();
		hero.Stat.HP = 50;
		Player.RunUntil(fly, 90);
		Assert.Empty(missiles);
		Assert.Equal(50, hero.Stat.HP);
	}

	[Fact]
	public void PausedSpeedAdTimeKoreanAdPopupAndRestoredBuffs()
	{
		DataManager dm = StartMain();
		dm.GamePause(true);
		dm.UseBuffItem(StoreBuffType.GameSpeed, 60);
		// While paused the speed reads 0 even with a speed buff, and resuming shows the buff's 2.
		Assert.Equal(0f, dm.GameSpeed);
		dm.GamePause(false);
		Assert.Equal(2f, dm.GameSpeed);

		// An ad adds AdBuffTime, later ads one AddBuffTime more.
		dm.m_eNowBuffType = StoreBuffType.Gold;
		dm.UseBuffItem();
		dm.UseBuffItem();
		// Here AdBuffTime is 120 and AddBuffTime 300: the first ad gives 120, the second 120 +
		// 300.
		Assert.Equal(120 + 120 + 300, dm.m_vStoreBuffData[(int)StoreBuffType.Gold].fTime, 1);

		dm.m_eCountryCode = HDCountryCode.KR;
		dm.GM.ClickHideTab();
		Assert.False(dm.GM.TabObject.activeSelf);
		// With 29 seconds left on a KR device, the add-time offer appears for AutoHeal even while
		// the tab is hidden, and it closes by itself within 4.5 seconds.
		dm.UseBuffItem(StoreBuffType.AutoHeal, 29);
		Player.Step();
		Assert.True(dm.GM.BuffAddPopup[(int)StoreBuffType.AutoHeal].activeSelf);
		Assert.Equal("30초 남았습니다.\n지금광고를 보면\n2분 추가", dm.GM.BuffAddPopupLabel[(int)StoreBuffType.AutoHeal].text);
		Player.RunSeconds(4.5f);
		Assert.False(dm.GM.BuffAddPopup[(int)StoreBuffType.AutoHeal].activeSelf);
		dm.GM.ClickHideTab();
		Assert.True(dm.GM.TabObject.activeSelf);

		dm.m_vStoreBuffData[(int)StoreBuffType.AutoSkill].bUseFlag = true;
		dm.m_vStoreBuffData[(int)StoreBuffType.AutoSkill].fTime = 5;
		// BuffItemActiveInitialize reapplies a stored buff, so AutoSkill flagged with 5 seconds
		// switches on again and ends on time.
		dm.BuffItemActiveInitialize();
		Assert.True(dm.AutoSkillCheckFlag);
		Player.RunSeconds(5.1f);
		Assert.False(dm.AutoSkillCheckFlag);
	}

	[Fact]
	public void FairyPurchaseStateAbilitiesCellsAndBackground()
	{
		DataManager dm = StartMain();
		dm.FairyBuy(FairyType.Attaker, 2);
		// Buying fairy 2 leaves fairy 0 open and puts 2 in use, switching the animation and giving
		// a 0.1 heal ability.
		Assert.Equal(FairyState.Open, dm.vAttackerFairyInfo[0].ePurchaseState);
		Assert.Equal(FairyState.Use, dm.vAttackerFairyInfo[2].ePurchaseState);
		Assert.Equal("AttackerPet3", dm.GM.AttackerFairyAnimation.skeletonDataAsset.name);
		Assert.Equal(0.1f, dm.GetFairyAbility(FairyType.Attaker, FairyAbilityType.AddHeal10Percent), 3);
		Assert.Equal("Attacker Fairy 3 Use", Label("AttackerFairy2"));
		Assert.Equal("Attacker Fairy 1 Open", Label("AttackerFairy0"));

		// The automatic fairy keeps its button held after the buff ends.
		dm.FairyBuy(FairyType.Attaker, 5);
		Assert.True(dm.GM.AttackerBackgroundEffect.activeSelf);
		Assert.True(dm.m_bAttackButtonFlag);
		dm.FairyChange(FairyType.Attaker, 0);
		// Changing back to fairy 0 hides the background effect.
		Assert.False(dm.GM.AttackerBackgroundEffect.activeSelf);
		dm.UseBuffItem(StoreBuffType.AutoSword, 1);
		Player.RunSeconds(1.1f);
		Assert.True(dm.m_bAttackButtonFlag);

		dm.FairyBuy(FairyType.Healer, 3);
		Assert.True(dm.GM.m_bAutoHeal);
		Assert.Equal("Healer Fairy 4 Use", Label("HealerFairy3"));
		// Animation index 1 drives the healer fairy.
		dm.PetAnimation(1, FairyAnimationType.Attack);
		Assert.Equal("attack", dm.GM.HealerFairyAnimation.AnimationName);
	}

	[Fact]
	public void PlayRewardsGiveEachTypeInOrder()
	{
		DataManager dm = StartMain();
		dm.GetPlayReward();
		// The first reward pays 500 gold, and the label then names the next one.
		Assert.Equal(500, dm.m_nGold);
		Assert.Equal("MagicStone x5", Label("PlayRewardLabel"));
		// With entry 2 marked done beforehand, the next call pays entry 1's 5 stones and moves the
		// index past 2 to 3.
		dm.m_vPlayRewardData[2].bRewardCompleteFlag = true;
		dm.GetPlayReward();
		Assert.Equal(5, dm.m_nMagicStone);
		Assert.Equal(3, dm.NowPlayRewardIndex);
		dm.GetPlayRewardGold();
		Assert.Equal(0, dm.m_vHeroItemData[1].nItemCount);
		for (int i = 4; i < 10; i++)
			dm.GetPlayReward();
		Assert.Equal(5, dm.m_vHeroItemData[2].nItemCount);
		Assert.True(dm.AutoSkillCheckFlag && dm.m_bAttackButtonFlag && dm.GM.m_bAutoHeal);
		Assert.Equal(2f, dm.GameSpeed);
		Assert.Equal("BuffGameGold x300", Label("PlayRewardLabel"));
		dm.GetPlayReward();
		dm.GetPlayReward();
		// The last two rewards bring gold to 2500, and the chain then ends with its label hidden.
		Assert.Equal(500 + 2000, dm.m_nGold);
		Assert.True(dm.PlayRewardAllCompleteFlag);
		Assert.False(dm.GM.PlayRewardLabel.gameObject.activeSelf);
	}

	[Fact]
	public void CellsRefreshByActiveTabAndAchievementFlags()
	{
		DataManager dm = StartMain();
		GameMain gm = Find<GameMain>("GameMain");
		// On the store tab the character cells wait; the Character tab writes them anew.
		gm.PreferencesButtonClick();
		Settle();
		Open<PreferencesPopup>().MagicStoneButtonClick();
		dm.StoreAndAchievAddGold(100);
		// The 0.5 alpha is the cell's state from before the gold, since no redraw happened on the
		// store tab.
		Assert.Equal(0.5f, Find<UILabel>("Character0").alpha);
		gm.CharacterTabClick();
		Assert.Equal(1f, Find<UILabel>("Character0").alpha);
		// The Skill tab shows a skill unlocked while another tab was active.
		Tap("Character0");
		Tap("Character0");
		gm.SkillTabClick();
		Assert.Equal("Power Up Lv.0 (60)", Label("Skill0"));
		// A level set directly shows only after the tab is reopened: level 4 with a next cost of
		// 70.
		dm.m_nHeroDefLevel = 4;
		gm.CharacterTabClick();
		Assert.Equal("Def Lv.4 (70)", Label("Character3"));

		List<AchievementCellData> cells = new List<AchievementCellData>(GameObject.Find("AchievementList").GetComponentsInChildren<AchievementCellData>());
		Player.Step();
		// The Solo mode flags only the named cell, while the Refresh mode flags every cell.
		ListManager.GetInstance().UpgradeAllCellAchievement(ListViewType.AchievementSolo, AchievementConditionType.Death);
		Assert.Single(cells, c => c.m_bRefreshFlag);
		Assert.True(cells[(int)AchievementConditionType.Death].m_bRefreshFlag);
		ListManager.GetInstance().UpgradeAllCellAchievement(ListViewType.AchievementRefresh, AchievementConditionType.Death);
		Assert.All(cells, c => Assert.True(c.m_bRefreshFlag));
		// Registering a list again replaces it.
		ListManager.GetInstance().addList(ListViewType.AchievementSolo, cells.GetRange(0, 1));
		Player.Step();
		ListManager.GetInstance().UpgradeAllCellAchievement(ListViewType.AchievementSolo, AchievementConditionType.MonsterKill);
		Assert.Single(cells, c => c.m_bRefreshFlag);
	}
}
