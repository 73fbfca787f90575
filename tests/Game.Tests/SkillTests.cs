/*
 * Exercises hero skills in the Main scene: unlocking by stat level, tapping skill buttons,
 * cool-down timing, damage and critical effects, the auto-skill buff, an active skill kept through
 * a save, and the heal and potion buttons. Unlock raises a hero stat and then runs
 * CheckSkillUnlock, so the matching skill button appears. Skill state is read from
 * m_vHeroSkillData for in-use flags, from vSkillUsedInfo for state and wait seconds, and from
 * m_nSkillUseCount for the number of uses.
 */
using DefineEnum;
using UnityEngine;
using Xunit;

public class SkillTests : GameTest
{
	static void Unlock(DataManager dm, HeroStatType stat, int level)
	{
		// CheckSkillUnlock runs after the level-up so it sees the new level.
		dm.CharacterStatLevelUp(stat, level);
		dm.CheckSkillUnlock();
	}

	[Fact]
	public void SkillButtonUsesTheSkillThenWaitsItsCoolTime()
	{
		DataManager dm = StartMain();
		GameObject button = dm.GM.SkillButtonObject[(int)SkillType.AreaOfEffectAttack].gameObject;
		Assert.False(button.activeSelf);
		// Attack level 10 unlocks Shockwave and shows its button.
		Unlock(dm, HeroStatType.Att, 10);
		Assert.True(button.activeSelf);
		// Two seconds are run before MonsterManager[0] is read and Shockwave is tapped.
		Player.RunSeconds(2f);
		MonsterObject near = dm.MonsterManager[0];
		Tap("SkillButton6");
		// Shockwave is expected to take 1.7 times the hero's Att, cast to long, off the first
		// monster, and its wait starts at 48 s.
		Assert.Equal(near.Stat.HPMax - (long)(dm.HeroManager[0].Stat.Att * 1.7f), near.Stat.HP);
		Assert.True(dm.m_vHeroSkillData[6].bSkillUseFlag);
		Assert.Equal(1, dm.m_nSkillUseCount);
		Assert.Equal(SkillUseDataSaveState.Use, dm.vSkillUsedInfo[6].eNowUsedState);
		Assert.Equal(48, dm.vSkillUsedInfo[6].nWaitTime);

		// Not again until its cool time ends.
		Player.RunSeconds(47.5f);
		// After 47.5 s the wait reads 1, so the tap is refused and the count stays 1. A further
		// 0.6 s ends the cool time, and the next tap counts as the second use.
		Assert.Equal(1, dm.vSkillUsedInfo[6].nWaitTime);
		Tap("SkillButton6");
		Assert.Equal(1, dm.m_nSkillUseCount);
		Player.RunSeconds(0.6f);
		Assert.False(dm.m_vHeroSkillData[6].bSkillUseFlag);
		Assert.Equal(SkillUseDataSaveState.NotUse, dm.vSkillUsedInfo[6].eNowUsedState);
		Tap("SkillButton6");
		Assert.Equal(2, dm.m_nSkillUseCount);
	}

	[Fact]
	public void SkillsInUseRaiseTheBlowItsRateAndItsCriticals()
	{
		DataManager dm = StartMain();
		// Invincibility keeps the hero alive while blows are sampled, and a critical chance of 0
		// keeps the first samples non-critical.
		CommonHeader.GetInstance().HeroInvincibility = true;
		Unlock(dm, HeroStatType.Att, 2);
		Unlock(dm, HeroStatType.SwordAtt, 3);
		Unlock(dm, HeroStatType.CtPower, 6);
		HeroObject hero = dm.HeroManager[0];
		hero.Stat.CriticalPercent = 0;
		(long plain, float rate) = Blow(dm);

		// SkillButton0 must raise the damage of the next blow, and SkillButton2 must lower its
		// second value, the rate.
		Tap("SkillButton0");
		long strong = Blow(dm).Item1;
		Assert.True(strong > plain);
		Tap("SkillButton2");
		Assert.True(Blow(dm).Item2 < rate);

		// With criticals forced to 100%, SkillButton4 must make the critical blow stronger still.
		hero.Stat.CriticalPercent = 100;
		long critical = Blow(dm).Item1;
		Tap("SkillButton4");
		Assert.True(Blow(dm).Item1 > critical);

		// Keen Eye's 12 % brings critical blows where there were none.
		hero.Stat.CriticalPercent = 0;
		Tap("SkillButton5");
		// Twenty samples give the 12% chance room to produce at least one blow above the strongest
		// non-critical one.
		Assert.Contains(System.Linq.Enumerable.Range(0, 20), i => Blow(dm).Item1 > strong);
	}

	[Fact]
	public void SuperStrikeHitsTheMonsterInFront()
	{
		DataManager dm = StartMain();
		Unlock(dm, HeroStatType.Att, 5);
		// Up to 600 steps are allowed for a monster to enter MonsterAttackList. Its HP is then
		// raised so the 3.5 times Att hit cannot kill it and the exact drop can be checked.
		Assert.True(Player.RunUntil(() => dm.MonsterAttackList.Count > 0, 600));
		MonsterObject front = dm.MonsterAttackList[0];
		front.Stat.HP = front.Stat.HPMax = 1000000;
		Tap("SkillButton1");
		Assert.Equal(front.Stat.HPMax - (long)(dm.HeroManager[0].Stat.Att * 3.5f), front.Stat.HP);
		Assert.True(dm.GM.SwordNoToMonsterFlag);
	}

	[Fact]
	public void AutoSkillBuffUsesTheSkillsFromWave5AndTheScreenWideOneOnEnoughMonsters()
	{
		DataManager dm = StartMain();
		// Level 10 in each of the first six stats unlocks the skills, yet the 60 s auto-skill buff
		// uses none of them before wave 5.
		for (int stat = 0; stat < 6; stat++)
			Unlock(dm, (HeroStatType)stat, 10);
		dm.UseBuffItem(StoreBuffType.AutoSkill, 60);
		Player.RunSeconds(2f);
		Assert.Equal(0, dm.m_nSkillUseCount);
		dm.m_nLastPlayWave = 5;
		Player.Step();
		// All but Shockwave (fewer than 3 monsters on screen); Super Strike stuns the monsters.
		Assert.Equal(9, dm.m_nSkillUseCount);
		Assert.False(dm.m_vHeroSkillData[6].bSkillUseFlag);
		Assert.True(dm.GM.SwordNoToMonsterFlag);
		// Lowering the monster threshold to 1 lets the next step fire Shockwave as well.
		CommonHeader.GetInstance().AutoSkillAllDamageMonsterCount = 1;
		Player.Step();
		Assert.True(dm.m_vHeroSkillData[6].bSkillUseFlag);
	}

	[Fact]
	public void ASkillTheSaveLeftInUseGoesOnAfterARestart()
	{
		DataManager dm = StartMain();
		Unlock(dm, HeroStatType.Hp, 5);
		// SkillButton9 is usable from Hp level 5. After 10.5 s the save must keep the in-use flag
		// and a wait of 57 minus the 10 elapsed seconds.
		Tap("SkillButton9");
		Player.RunSeconds(10.5f);
		dm.SaveDataFile();
		Restart();
		dm = StartMain();
		Assert.True(dm.m_vHeroSkillData[9].bSkillUseFlag);
		Assert.Equal(57 - 10, dm.vSkillUsedInfo[9].nWaitTime);
	}

	[Fact]
	public void HealButtonHealsTheHurtHeroAndThePotionFillsItsHP()
	{
		DataManager dm = StartMain();
		HeroObject hero = dm.HeroManager[0];
		GameObject button = GameObject.Find("HealButton");
		Assert.Equal("ui_skill_15", dm.GM.HealButtonSprite.spriteName);
		dm.FairyBuy(FairyType.Healer, 1);
		hero.Stat.HP = 50;
		// OnPress true starts touch healing and counts one touch; HP rises only while the button
		// is pressed, so a further second after release leaves it at 109.
		button.SendMessage("OnPress", true);
		Assert.Equal(GameTouchState.Heal, dm.m_eGameTouchState);
		Assert.Equal(1, dm.m_nTouchHealCount);
		// Heal stat 27 a second, 10% more with the healer fairy: 59 in 2 s.
		Player.RunSeconds(2f);
		Assert.Equal(50 + 59, hero.Stat.HP);
		button.SendMessage("OnPress", false);
		Assert.Equal(GameTouchState.None, dm.m_eGameTouchState);
		Player.RunSeconds(1f);
		Assert.Equal(50 + 59, hero.Stat.HP);

		// A potion costs 3 stones.
		dm.AddMagicStone(3, false);
		// With 3 stones a potion fills HP to the maximum and the X mark appears; a second click at
		// HP 50 heals nothing, since the stones are spent.
		dm.GM.PosionButtonClick();
		Assert.Equal(hero.Stat.HPMax, hero.Stat.HP);
		Assert.True(dm.GM.PosionButtonX.activeSelf);
		hero.Stat.HP = 50;
		dm.GM.PosionButtonClick();
		Assert.Equal(50, hero.Stat.HP);
	}
}
