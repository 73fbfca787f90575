/*
 * Plays the main scene frame by frame and checks combat and its side effects: the attack button's
 * missiles, fights that end in a wave win or a hero death, archers, the dodge, defence and
 * critical rules, screen-wide, freeze and one-punch skills, monster stat blocks past wave 1000,
 * coins and items, gold bonuses, equipment and fairy skeleton swaps, pause, and HUD effects. Each
 * test starts from StartMain, then advances time with Player.Step, Run, RunSeconds or RunUntil,
 * whose second argument bounds how long a condition may take to hold.
 */
using System.Collections.Generic;
using DefineEnum;
using UnityEngine;
using Xunit;

public class CombatTests : GameTest
{
	/// <summary>
	/// HUD effects are instantiated under EffectManager's HudRoot, so their names carry the
	/// "(Clone)" suffix.
	/// </summary>
	static Transform Hud(string name)
	{
		return EffectManager.instance.transform.Find("HudRoot/" + name + "(Clone)");
	}

	[Fact]
	public void AttackButtonShootsMissilesAtTheNearestMonster()
	{
		DataManager dm = StartMain();
		GameObject button = GameObject.Find("AttackButton");
		MonsterObject near = dm.MonsterManager[0];
		// One missile deals exactly this much, which the HP check after the missiles land relies
		// on.
		long sword = (long)dm.HeroManager[0].Stat.SwordEnergyAtt;

		// Pressing at normal speed fires exactly one missile, at the first monster.
		button.SendMessage("OnPress", true);
		Assert.Equal(GameTouchState.Attack, dm.m_eGameTouchState);
		Assert.Single(Missiles(dm));
		Assert.True(Player.RunUntil(() => Missiles(dm).Length == 0, 30));
		Assert.Equal(near.Stat.HPMax - sword, near.Stat.HP);
		Assert.NotNull(EffectManager.instance.transform.Find("BonusMissileEffect(Clone)"));
		// With the heal flag set, releasing the button switches to Heal instead of None.
		dm.m_bHealButtonFlag = true;
		button.SendMessage("OnPress", false);
		Assert.Equal(GameTouchState.Heal, dm.m_eGameTouchState);

		// At double speed two missiles go, both to the nearest (leftmost) monster, and kill it.
		dm.m_bHealButtonFlag = false;
		// A second monster has to be on the field, so that targeting the nearest one is actually
		// tested.
		Assert.True(Player.RunUntil(() => dm.MonsterManager.Count == 2, 60));
		dm.GameSpeed = 2f;
		button.SendMessage("OnPress", true);
		// Speed 2 fires two missiles; both hit the first monster, so the second keeps full HP and
		// only one death counts for the wave.
		Assert.Equal(2, Missiles(dm).Length);
		Assert.True(Player.RunUntil(() => Missiles(dm).Length == 0, 30));
		Assert.Equal(CharacterState.DYING, near.Stat.CharacterState);
		Assert.Equal(dm.MonsterManager[1].Stat.HPMax, dm.MonsterManager[1].Stat.HP);
		Assert.Equal(1, dm.m_nWaveinDieMonsterCount);
		// Without the heal flag, releasing goes back to None.
		button.SendMessage("OnPress", false);
		Assert.Equal(GameTouchState.None, dm.m_eGameTouchState);
	}

	[Fact]
	public void HeroAndMonstersFightUntilTheWaveIsWon()
	{
		DataManager dm = StartMain();
		HeroObject hero = dm.HeroManager[0];
		// Critical rate 100 with factor 2, so the first blow takes exactly Att × 2, for example
		// Att 10 on a slime of 50 HP leaves 30.
		hero.Stat.CriticalPercent = 100;
		hero.Stat.Critical = 2f;
		MonsterObject slime = dm.MonsterManager[0];

		// Waits up to 300 frames for the first slime to reach the attack list.
		Assert.True(Player.RunUntil(() => dm.MonsterAttackList.Count > 0, 300));
		Assert.Same(slime, dm.MonsterAttackList[0]);
		Assert.True(slime.isTrigger && dm.GetAttackPossibleMonster());
		// Every blow critical: twice the attack.
		Assert.True(Player.RunUntil(() => slime.Stat.HP < slime.Stat.HPMax, 60));
		Assert.Equal(CharacterState.ATTACK, hero.Stat.CharacterState);
		Assert.Equal(slime.Stat.HPMax - (long)(hero.Stat.Att * 2f), slime.Stat.HP);

		// The slimes strike back on their cool time; the hero kills them one by one.
		Assert.True(Player.RunUntil(() => dm.m_eGameState == GameState.WINCEREMONY, 900));
		Assert.True(hero.Stat.HP < hero.Stat.HPMax);
		Assert.Equal(GameResultType.WIN, dm.m_eGameResultType);
		// The same three kills appear in the total, the per-monster count for index 0 and the
		// story's wanted count.
		Assert.Equal(3, dm.m_nMonsterKillCount);
		Assert.Equal(3, dm.GetMonsterKill(0));
		Assert.Equal(3, dm.m_vStoryData[0].nWantedNowCount);
		Assert.NotEmpty(dm.m_vCoinObjectList);
		// 0.6 s after the last death the bodies are removed from both lists and the hero walks on
		// to wave 2.
		Player.RunSeconds(0.6f);
		Assert.Empty(dm.MonsterManager);
		Assert.Empty(dm.MonsterAttackList);
		Assert.Equal(CharacterState.MOVE, hero.Stat.CharacterState);
		Assert.True(Player.RunUntil(() => dm.m_nNowWave == 2, 90));
	}

	[Fact]
	public void HeroDeathRestartsTheWave()
	{
		DataManager dm = StartMain();
		HeroObject hero = dm.HeroManager[0];
		// HP 1 and Dex 0: with Dex 101 every melee blow misses, as the dodge test shows, so here
		// the first slime blow lands and kills.
		hero.Stat.HP = 1;
		hero.Stat.Dex = 0;
		Assert.True(Player.RunUntil(() => hero.Stat.CharacterState == CharacterState.DYING, 600));
		MonsterObject killer = dm.MonsterManager[0];
		Assert.Equal(CharacterState.ATTACKING, killer.Stat.CharacterState);
		// Within 90 frames the wave restarts: one death counted, full HP, the killer destroyed
		// (Unity-style null comparison) and still wave 1.
		Assert.True(Player.RunUntil(() => hero.Stat.CharacterState == CharacterState.MOVE, 90));
		Assert.Equal(1, dm.m_nDeathCount);
		Assert.Equal(hero.Stat.HPMax, hero.Stat.HP);
		Assert.True(killer == null);
		Assert.Equal(1, dm.m_nNowWave);
	}

	[Fact]
	public void ArchersShootFromTheirRange()
	{
		DataManager dm = StartMain();
		HeroObject hero = dm.HeroManager[0];
		// Wave 31 brings archers; two frames let the wave set up before the hero is made to dodge
		// every melee blow.
		dm.GoGameWave(31);
		Player.Run(2);
		hero.Stat.Dex = 101;
		MonsterObject archer = dm.MonsterManager[0];
		Assert.True(Player.RunUntil(() => dm.GM.CharacterParent.transform.Find("Arrow(Clone)") != null, 300));
		// Archers stop 295 to 300 user units away from the hero.
		float gap = Util.instance.UnityToUserPosition(archer.transform.localPosition).x - Util.instance.UnityToUserPosition(hero.transform.localPosition).x;
		Assert.InRange(gap, 295f, 300f);
		// Its arrow lands after its flight; arrows are not dodged.
		long hp = hero.Stat.HP;
		Assert.True(Player.RunUntil(() => hero.Stat.HP < hp, 30));
		// Arrow damage is attack minus defence, with no dodge even at Dex 101; for example Att 40
		// against Def 10 costs 30 HP.
		Assert.Equal(hp - (long)(archer.Stat.Att - hero.Stat.Def), hero.Stat.HP);
	}

	[Fact]
	public void DodgeDefenceAndCriticalOnTheHero()
	{
		DataManager dm = StartMain();
		HeroObject hero = dm.HeroManager[0];
		MonsterObject m = dm.MonsterManager[0];
		hero.Stat.HP = 1000;
		hero.Stat.Def = 30;
		// Dex 101 makes the melee blow miss, so HP stays at 1000 and a "Miss" label appears.
		hero.Stat.Dex = 101;
		dm.AttackHeroToMonster(50, m);
		Assert.Equal(1000, hero.Stat.HP);
		Assert.Equal("Miss", Hud("HeroMissEffect").GetComponent<UILabel>().text);
		// Missiles cannot be dodged.
		dm.AttackHeroToMonsterMissile(50);
		// Missile 50 against Def 30: 1000 − 20 = 980.
		Assert.Equal(980, hero.Stat.HP);

		hero.Stat.Dex = 0;
		hero.Stat.HP = 1000;
		// Melee 50 − 30 = 20 when the monster is mid-swing (ATTACKING); the damage text shows
		// "20".
		m.Stat.CharacterState = CharacterState.ATTACKING;
		dm.AttackHeroToMonster(50, m);
		Assert.Equal(980, hero.Stat.HP);
		Assert.Equal("20", Hud("HeroDamageText").GetComponentInChildren<UILabel>().text);
		// SkillAttack: the monster may attack again.
		Assert.Equal(CharacterState.ATTACK, m.Stat.CharacterState);
		// Defence above the attack still lets 10 through; the defence skill doubles defence.
		hero.Stat.Def = 60;
		dm.AttackHeroToMonster(50, m);
		// Def 60 against 50 still costs 10: 980 − 10 = 970.
		Assert.Equal(970, hero.Stat.HP);
		hero.Stat.Def = 30;
		// Skill 3 raises Def 30 to the same 60, so the critical blow also costs 10 (960), shown by
		// the monster critical effect.
		dm.m_vHeroSkillData[3].bSkillUseFlag = true;
		dm.AttackHeroToMonster(50, m, true);
		Assert.Equal(960, hero.Stat.HP);
		Assert.Equal("10", Hud("MonsterCriticalEffect").GetComponentInChildren<UILabel>().text);
		// Invincibility blocks both melee and missile damage.
		CommonHeader.GetInstance().HeroInvincibility = true;
		dm.AttackHeroToMonster(50, m);
		dm.AttackHeroToMonsterMissile(50);
		Assert.Equal(960, hero.Stat.HP);

		// The blow that takes the last HP: DYING, and the monster's swing is not renewed.
		CommonHeader.GetInstance().HeroInvincibility = false;
		// 50 − 30 = 20 is more than HP 5, so the hero dies.
		hero.Stat.HP = 5;
		m.Stat.CharacterState = CharacterState.ATTACKING;
		dm.AttackHeroToMonster(50, m);
		Assert.Equal(CharacterState.DYING, hero.Stat.CharacterState);
		Assert.Equal(CharacterState.ATTACKING, m.Stat.CharacterState);
	}

	[Fact]
	public void OnePunchScreenWideAttackAndFreeze()
	{
		DataManager dm = StartMain();
		Assert.True(Player.RunUntil(() => dm.MonsterManager.Count == 2, 60));
		MonsterObject near = dm.MonsterManager[0], far = dm.MonsterManager[1];

		// The screen-wide attack (Att x skill 6) reaches only monsters on screen; the new one is still off it.
		Assert.False(dm.isPossibleAllMonsterAttackInScreen());
		dm.AttackAllMonsterInScreen();
		// Near loses Att × skill 6's ability, for example Att 10 × 5 = 50; far is untouched.
		Assert.Equal(near.Stat.HPMax - (long)(dm.HeroManager[0].Stat.Att * dm.m_vHeroSkillData[6].fSkillAbility), near.Stat.HP);
		Assert.Equal(far.Stat.HPMax, far.Stat.HP);

		// Freeze holds only the on-screen near monster; the far one keeps walking left, and near
		// moves again once skill 7's ability in seconds has passed.
		dm.FreezeAllMonsterInScreen();
		float nearX = near.transform.localPosition.x, farX = far.transform.localPosition.x;
		Player.RunSeconds(1f);
		Assert.Equal(nearX, near.transform.localPosition.x);
		Assert.True(far.transform.localPosition.x < farX);
		Player.RunSeconds(dm.m_vHeroSkillData[7].fSkillAbility);
		Assert.True(near.transform.localPosition.x < nearX);
		// MonsterAllStop halts the far monster as well.
		dm.MonsterAllStop();
		farX = far.transform.localPosition.x;
		Player.RunSeconds(0.5f);
		Assert.Equal(farX, far.transform.localPosition.x);

		// Only the head of the attack list is hit; a one-punch needs more than its HP, 0 HP is death.
		Assert.False(dm.AttackOnePunchMonster(1000));
		dm.AttackOneMonster(1000);
		Assert.Equal(far.Stat.HPMax, far.Stat.HP);
		dm.MonsterAttackList.Add(far);
		// A one-punch needs damage above the HP: equal fails, HP + 1 succeeds.
		Assert.False(dm.AttackOnePunchMonster(far.Stat.HP));
		Assert.True(dm.AttackOnePunchMonster(far.Stat.HP + 1));
		// Damage equal to HP takes it to 0, which counts as a death in this wave.
		dm.AttackOneMonster(far.Stat.HP);
		Assert.Equal(CharacterState.DYING, far.Stat.CharacterState);
		Assert.Equal(1, dm.m_nWaveinDieMonsterCount);
		// Further hits on the dead monster leave HP at 0, not below it.
		dm.AttackOneMonsters(10, far);
		Assert.Equal(0, far.Stat.HP);
		// Deleted after its death, it leaves both lists.
		Player.RunSeconds(0.6f);
		Assert.Empty(dm.MonsterAttackList);
		Assert.DoesNotContain(far, dm.MonsterManager);
	}

	[Fact]
	public void TeleportPastWave1000UsesTheNextStatBlock()
	{
		DataManager dm = StartMain();
		List<DefineStruct.MonsterStat> s = dm.vMonsterStat;
		// The last played wave is raised before jumping to wave 1001; two frames later the wave is
		// playing.
		dm.m_nLastPlayWave = 1001;
		dm.GoGameWave(1001);
		Player.Run(2);
		Assert.Equal(GameState.PLAY, dm.m_eGameState);
		Assert.Equal("1001", Label("WaveLabel"));
		// Level 2 doubles the stat list from 170 to 340 entries, one block of 170 per level.
		Assert.Equal(2, dm.m_nTotalLevel);
		Assert.Equal(340, s.Count);
		// Each new entry grows from the last ones: HP 5%, attack by its slot in 17, gold by index, drops every 4th.
		Assert.Equal((long)(s[169].nHp * 1.05f), s[170].nHp);
		Assert.Equal((long)(s[170].nHp * 1.05f), s[171].nHp);
		// The block's first attack is the last minus half of the one before, for example 100 − 80
		// × 0.5 = 60; later entries add 3%.
		Assert.Equal((int)(s[169].nAtt - s[168].nAtt * 0.5f), s[170].nAtt);
		Assert.Equal((int)(s[170].nAtt + s[170].nAtt * 0.03f), s[171].nAtt);
		// Gold minimum is 10 + index × 6 × revision; with revision 1, entry 170 gets 1030.
		Assert.Equal((int)(10f + 170 * 6f * s[0].GoldRevisionValue), s[170].nGoldMin);
		// The drop count steps up by one only at indices divisible by 4: 171 equals 170, and 172
		// is one more.
		Assert.Equal(s[170].nDropItemCount, s[171].nDropItemCount);
		Assert.Equal(s[171].nDropItemCount + 1, s[172].nDropItemCount);
		// Prefab names repeat from the first block, so wave 1001's monsters look like wave 1's but
		// use entry 170's stats.
		Assert.Equal(s[0].strPrefabName, s[170].strPrefabName);
		// Wave 1001 brings wave 1's monsters with the new block's stats.
		Assert.Equal(s[170].nHp, dm.MonsterManager[0].Stat.HP);
		Assert.Equal(180, dm.GetNowWorldBossInfo().nIndex);
		// A second call at the same last wave adds nothing.
		dm.NextLevelMonsterStatDataSetting();
		Assert.Equal(340, s.Count);
		// Two blocks in one call: the second goes on from the first.
		dm.m_nLastPlayWave = 4000;
		dm.NextLevelMonsterStatDataSetting();
		Assert.Equal(680, s.Count);
		Assert.Equal((long)(s[509].nHp * 1.05f), s[510].nHp);
		Assert.Equal(s[511].nDropItemCount + 1, s[512].nDropItemCount);
		Assert.Equal((int)(10f + 510 * 6f * s[0].GoldRevisionValue), s[510].nGoldMin);
	}

	[Fact]
	public void CoinsLandThenFlyIntoTheGoldCounter()
	{
		DataManager dm = StartMain();
		UILabel label = Find<UILabel>("GoldLabel");
		// 1000 damage kills the first monster, which drops exactly one coin worth between its
		// stat's gold minimum and maximum.
		dm.AttackOneMonsters(1000, dm.MonsterManager[0]);
		CoinObject coin = Assert.Single(dm.m_vCoinObjectList);
		int gold = (int)coin.m_fGold;
		Assert.InRange(gold, dm.vMonsterStat[0].nGoldMin, dm.vMonsterStat[0].nGoldMax);
		// The first monster's coin rests on the first lane's ground.
		Player.RunSeconds(1f);
		Assert.Equal(0f, coin.GetComponent<Rigidbody2D>().velocity.y);
		// The resting height is 0.3 + 0.025 + 0.3 × 0.18 / 2 = 0.352, to three places.
		Assert.Equal(0.3f + 0.025f + 0.3f * 0.18f / 2f, coin.transform.position.y, 3);
		// Within 60 frames the coin flies in, adding its gold to the total and to the label.
		Assert.True(Player.RunUntil(() => dm.m_vCoinObjectList.Count == 0, 60));
		Assert.Equal(gold, dm.m_nGold);
		Assert.Equal(gold.ToString(), label.text);

		// Collected at once: five coins share 300; reward coins add their gold without bonuses.
		dm.CreateCoin(new Vector3(0, 0.5f, 0), 300, 2, true);
		Assert.Equal(5, dm.m_vCoinObjectList.Count);
		dm.CoinFastGetAll(0f);
		Player.RunSeconds(0.7f);
		Assert.Empty(dm.m_vCoinObjectList);
		Assert.Equal(gold + 300, dm.m_nGold);
		// Even with the gold skill on, the achievement coin adds only its 23.
		dm.m_vHeroSkillData[9].bSkillUseFlag = true;
		dm.AchievementCreateCoin(23, label.gameObject);
		Player.RunSeconds(2f);
		Assert.Equal(gold + 323, dm.m_nGold);

		// A dropped material adds its monster's drop count.
		int items = dm.GetDroptItemCount(1);
		// Collecting the item adds monster 1's drop count to material 1.
		dm.CreateItem(new Vector3(0, 0.5f, 0), 1, 1, 1);
		dm.ItemFastGetAll(0f);
		Player.Run(3);
		Assert.Empty(dm.m_vItemObjectList);
		Assert.Equal(items + dm.vMonsterStat[1].nDropItemCount, dm.GetDroptItemCount(1));
	}

	[Fact]
	public void AddGoldStacksSkillStoryAndBuff()
	{
		DataManager dm = StartMain();
		long gold = dm.m_nGold;
		dm.m_vHeroSkillData[9].bSkillUseFlag = true;
		dm.m_vHeroSkillData[9].fSkillAbility = 0.5f;
		dm.m_fStoryGoldBonus = 0.1f;
		dm.m_vStoreBuffData[(int)StoreBuffPackageType.UseGoldBuff].bUseFlag = true;
		// With the skill at 0.5, the story bonus 0.1 and the gold buff, 100 becomes 330; the store
		// and achievement path adds a plain 100, giving 430.
		dm.AddGold(100);
		Assert.Equal(gold + 330, dm.m_nGold);
		dm.StoreAndAchievAddGold(100);
		Assert.Equal(gold + 430, dm.m_nGold);
		Assert.Equal((gold + 430).ToString(), Label("GoldLabel"));
	}

	[Fact]
	public void EquipmentSwapsTheHeroSlots()
	{
		DataManager dm = StartMain();
		HeroObject hero = dm.HeroManager[0];
		Spine.Skeleton skeleton = hero.GetComponent<SkeletonAnimation>().skeleton;
		Spine.Attachment weapon = skeleton.FindSlot("weapon").Attachment;
		float att = hero.Stat.Att;
		// Exactly the materials level 1 needs, all spent by the auto upgrade on the Equipment tab.
		dm.AddDropItem(0, dm.GetEquipToIndex(0).nMaterialNeedCount);
		dm.m_eActiveTabType = ActiveTabType.Equipment;
		dm.GM.EquipmentAutoUpgradeButtonClick();
		Assert.Equal(1, dm.m_vEquipStorage[EquipmentType.Weapon]);
		Assert.Contains("Lv.1 (0/", Label("Equipment0"));
		Assert.Equal(0, dm.GetDroptItemCount(0));
		Assert.True(hero.Stat.Att > att);
		// No atlas "weapon2": the fallback weapon170 is attached anew.
		Assert.NotSame(weapon, skeleton.FindSlot("weapon").Attachment);
		Assert.Equal("weapon170", skeleton.FindSlot("weapon").Attachment.Name);

		// Helmet grades 2, 5, 13 and 17 hide the eye.
		dm.SetEquip(EquipmentType.Helmet, 10);
		Assert.Equal("helmet17", skeleton.FindSlot("head1").Attachment.Name);
		Assert.Equal(0f, skeleton.FindSlot("eye").a);
		// Upgrading from grade 10 still hides the eye; grade 20 shows it again.
		dm.UpgradeEquip(EquipmentType.Helmet);
		Assert.Equal(0f, skeleton.FindSlot("eye").a);
		dm.SetEquip(EquipmentType.Helmet, 20);
		Assert.Equal(1f, skeleton.FindSlot("eye").a);
		// Armor grade 3 uses the armor17 attachment, rotated 90 and 1.2 wide.
		dm.SetEquip(EquipmentType.Armor, 3);
		Spine.RegionAttachment armor = (Spine.RegionAttachment)skeleton.FindSlot("body").Attachment;
		Assert.Equal("armor17", armor.Name);
		Assert.Equal(90f, armor.Rotation);
		Assert.Equal(1.2f, armor.Width, 3);
	}

	[Fact]
	public void ChosenFairySwapsItsSkeleton()
	{
		DataManager dm = StartMain();
		SkeletonAnimation attacker = dm.GM.AttackerFairyAnimation, healer = dm.GM.HealerFairyAnimation;
		Spine.Skeleton before = attacker.skeleton;
		// Buying fairy 5 makes it the one in Use and puts fairy 0 back to Open; the skeleton asset
		// is named by index + 1, and this fairy shows the background effect.
		dm.FairyBuy(FairyType.Attaker, 5);
		Assert.Equal(FairyState.Use, dm.vAttackerFairyInfo[5].ePurchaseState);
		Assert.Equal(FairyState.Open, dm.vAttackerFairyInfo[0].ePurchaseState);
		Assert.Equal("AttackerPet6", attacker.skeletonDataAsset.name);
		Assert.NotSame(before, attacker.skeleton);
		Assert.True(dm.GM.AttackerBackgroundEffect.activeSelf);
		// Changing back to fairy 0 loads AttackerPet1 and hides the background effect.
		dm.FairyChange(FairyType.Attaker, 0);
		Assert.Equal("AttackerPet1", attacker.skeletonDataAsset.name);
		Assert.False(dm.GM.AttackerBackgroundEffect.activeSelf);
		dm.FairyChange(FairyType.Healer, 5);
		Assert.Equal("HealerPet6", healer.skeletonDataAsset.name);
		Assert.True(dm.GM.HealerBackgroundEffect.activeSelf);

		// Index 1 animates only the healer; index 0 sets both fairies running.
		dm.PetAnimation(1, FairyAnimationType.Attack);
		Assert.Equal("attack", healer.AnimationName);
		dm.PetAnimation(0, FairyAnimationType.Running);
		Assert.Equal("running", attacker.AnimationName);
		Assert.Equal("running", healer.AnimationName);
	}

	[Fact]
	public void PauseHoldsMonstersAndHero()
	{
		DataManager dm = StartMain();
		MonsterObject m = dm.MonsterManager[0];
		HeroObject hero = dm.HeroManager[0];
		dm.GameSpeed = 2f;
		// Pausing twice keeps 2 as the backup speed instead of 0, so resuming restores 2.
		dm.GamePause(true);
		dm.GamePause(true);
		Assert.Equal(0f, dm.GameSpeed);
		Assert.Equal(2f, dm.GameSpeedBackup);
		Assert.Equal(0f, Time.timeScale);
		float x = m.transform.localPosition.x;
		// While paused, the monster holds still and no new monster comes.
		Player.RunSeconds(2f);
		Assert.Equal(x, m.transform.localPosition.x);
		Assert.Single(dm.MonsterManager);
		dm.GamePause(false);
		Assert.Equal(2f, dm.GameSpeed);
		Assert.Equal(1f, Time.timeScale);
		Player.Step();
		Assert.True(m.transform.localPosition.x < x);

		// The package offer pauses the game; closing it with the back key resumes it.
		Find<GameMain>("GameMain").PackagePopupOpen();
		Settle();
		Assert.Equal(0f, Time.timeScale);
		Player.PressKey(KeyCode.Escape);
		Settle();
		Assert.Null(Open<PackagePopup>());
		Assert.Equal(2f, dm.GameSpeed);
		Assert.Equal(1f, Time.timeScale);

		// Pause alone holds them while the game runs.
		m.Pause(true);
		hero.Pause(true);
		hero.Stat.CharacterState = CharacterState.DYING;
		x = m.transform.localPosition.x;
		Player.RunSeconds(2f);
		Assert.Equal(x, m.transform.localPosition.x);
		Assert.Equal(CharacterState.DYING, hero.Stat.CharacterState);
		m.Pause(false);
		hero.Pause(false);
		Assert.True(Player.RunUntil(() => dm.m_nDeathCount == 1, 60));
	}

	[Fact]
	public void EffectsHudLabelsAndHelpers()
	{
		DataManager dm = StartMain();
		HeroObject hero = dm.HeroManager[0];
		EffectManager effects = EffectManager.instance;
		HandPointScript hand = Find<HandPointScript>("HandPoint");
		hand.position.localPosition = new Vector3(0.1f, 0.2f, 0);
		// The key-press effect appears at the hand position and plays the button sound.
		hand.PlayPressEffect();
		Assert.Equal(hand.position.localPosition, effects.transform.Find("KeyPress(Clone)").localPosition);
		Assert.Contains(HDSound.SoundManager.instance.GetComponentsInChildren<AudioSource>(), a => a.isPlaying && a.clip.name == "SFX_Button_Press");

		effects.HudEffect(EffectType.HeroMissEffect, hero.transform, 0);
		effects.HudEffect(EffectType.HeroDamageText, hero.transform, 12);
		Transform miss = Hud("HeroMissEffect"), damage = Hud("HeroDamageText");
		Assert.Equal("12", damage.GetComponentInChildren<UILabel>().text);
		Vector3 pushed = damage.position;
		// The hero moves right: over three frames the miss effect follows it, 0.08 above in screen
		// space, while the damage text drifts up and to the left.
		hero.transform.localPosition = hero.transform.localPosition + new Vector3(0.1f, 0, 0);
		Player.Run(3);
		Assert.Equal(Util.instance.UbpToUsp(hero.transform.position + new Vector3(0, 0.08f, 0)).x, miss.localPosition.x, 3);
		Assert.True(damage.position.y > pushed.y && damage.position.x < pushed.x);
		Player.RunSeconds(1f);
		// After one second all HUD effects and the key-press effect are gone.
		Assert.Equal(0, effects.transform.Find("HudRoot").childCount);
		Assert.Null(effects.transform.Find("KeyPress(Clone)"));

		// One root line: TestScript and SkeletonAnimation on the root, the skeleton loaded from
		// Resources, and @SAni wiring TestScript's SAni field to the root's SkeletonAnimation.
		SkeletonAnimation sani = View.Spawn("TestHero", "TestScript SkeletonAnimation skeletonDataAsset=Spine/Hero/hero @SAni").GetComponent<SkeletonAnimation>();
		Player.Step();
		// Waiting first, attack1 after 1.1 s, then back to waiting a second later.
		Assert.Equal("waiting", sani.AnimationName);
		Player.RunSeconds(1.1f);
		Assert.Equal("attack1", sani.AnimationName);
		Player.RunSeconds(1f);
		Assert.Equal("waiting", sani.AnimationName);

		Indicator.instance.SetIndicator(true);
		Assert.True(Indicator.instance.MyGameObject.activeSelf);
		Indicator.instance.SetIndicator(false);
		Assert.False(Indicator.instance.MyGameObject.activeSelf);
	}
}
