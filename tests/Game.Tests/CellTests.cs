/*
 * Taps the main scene's cells as a player would and checks DataManager state and label texts. The
 * tests cover upgrading equipment from dropped materials, buying and choosing attacker fairies for
 * magic stones, the attacker fairy's effect on a blow, claiming a finished achievement, and the
 * world boss label as the wave changes. Each test starts from StartMain and sets up its state
 * directly before tapping.
 */
using DefineEnum;
using UnityEngine;
using Xunit;

/// <summary>
/// The equipment, fairy and achievement cells as a player taps them, and the world boss label of the wave.
/// </summary>
public class CellTests : GameTest
{
	[Fact]
	public void EquipmentCellTapSpendsMaterialsOnOneLevel()
	{
		DataManager dm = StartMain();
		// Twelve materials of item 0, and a single tap spends them on one weapon level.
		dm.AddDropItem(0, 12);
		Tap("Equipment0");
		Assert.Equal(1, dm.m_vEquipStorage[EquipmentType.Weapon]);
		Assert.Equal("Weapon Grade 1 Lv.1 (7/7)", Label("Equipment0"));
	}

	[Fact]
	public void FairyCellTapBuysForStonesThenChooses()
	{
		DataManager dm = StartMain();
		// With 99 stones the fairy cannot be paid for, so the first tap leaves it in Purchase.
		dm.AddMagicStone(99, false);
		Tap("AttackerFairy1");
		Assert.Equal(FairyState.Purchase, dm.vAttackerFairyInfo[1].ePurchaseState);
		// 99 + 101 = 200 stones; the tap buys fairy 1 and chooses it, leaving 100, so it costs
		// 100.
		dm.AddMagicStone(101, false);
		Tap("AttackerFairy1");
		Assert.Equal(100, dm.m_nMagicStone);
		Assert.Equal("Attacker Fairy 2 Use", Label("AttackerFairy1"));
		// Choosing the owned fairy 0 costs nothing and puts fairy 1 back to Open.
		Tap("AttackerFairy0");
		Assert.Equal(100, dm.m_nMagicStone);
		Assert.Equal("Attacker Fairy 1 Use", Label("AttackerFairy0"));
		Assert.Equal("Attacker Fairy 2 Open", Label("AttackerFairy1"));
	}

	[Fact]
	public void AttackFairyWithTheShareRaisesTheBlow()
	{
		DataManager dm = StartMain();
		// No criticals, so both blows can be compared exactly; the second must be the first times
		// 1.1, with a plain 100 becoming 110.
		dm.HeroManager[0].Stat.CriticalPercent = 0;
		long plain = Blow(dm).Item1;
		dm.AddMagicStone(100, false);
		Tap("AttackerFairy1");
		Assert.Equal((long)(plain * 1.1f), Blow(dm).Item1);
	}

	[Fact]
	public void FinishedAchievementCellTapClaimsItsReward()
	{
		DataManager dm = StartMain();
		// At count 4 the first tap leaves the achievement at order 1; one more count and a second
		// tap claim it, and a frame later the cell shows the next step.
		dm.m_nCharacterUpgradeCount = 4;
		Tap("Achievement8");
		Assert.Equal(1, dm.m_vAchievementData[AchievementConditionType.CharacterUpgrade].nOrder);
		dm.UpAddAchievementCount(AchievementConditionType.CharacterUpgrade);
		Tap("Achievement8");
		Player.Step();
		Assert.Equal("CharacterUpgrade 2 5/20", Label("Achievement8"));
	}

	[Fact]
	public void BossLabelShowsTheBossOfTheseTenWaves()
	{
		DataManager dm = StartMain();
		Assert.Equal("Golem 11", Label("WorldBossLabel"));
		// Going to wave 21 and stepping a frame switches the label to the next boss.
		dm.GoGameWave(21);
		Player.Step();
		Assert.Equal("Golem 12", Label("WorldBossLabel"));
	}
}
