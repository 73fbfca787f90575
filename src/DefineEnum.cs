// The game's enums. Values that tables or saves store as ints are noted; Resources/Data/make_tables.py writes the same numbers.
namespace DefineEnum
{
	// Achievement table nIndex; GetTotalGold is 11, the index whose target the table stores divided by 10000.
	public enum AchievementConditionType
	{
		MonsterKill, WaveClear, Death, TotalPlayTime, BuyEquipment, GetTreasureBox, AchievementClear, BuyMagicStone,
		CharacterUpgrade, DeathAfterLive, GetItem, GetTotalGold, SkillUpgrade, SkillUse, TouchHeal, WatchAD
	}

	public enum AchievementRewardType { GOLD, MAGICSTONE }

	public enum AchievementType { }

	public enum ActiveTabType { Character, Skill, Equipment, Store }

	public enum BuffBuyType { }

	public enum CharacterState { MOVE, ATTACK, ATTACKING, DYING, DIE }

	public enum CoinGetType { None, Achievement, TreasureBox }

	public enum EffectType { KeyPress, BonusMissileEffect, HeroMissEffect, HeroDamageText, MonsterCriticalEffect }

	public enum EquipmentBuyPaymentType { None }

	public enum EquipmentType { Weapon, Armor, Shield, Helmet, MAX }

	// Fairy table nFairySkillType; None is the default fairies' (no ability).
	public enum FairyAbilityType { None, AddHeal10Percent, Revival, AutoHeal }

	public enum FairyAnimationType { Attack, Wait, Running, Dead }

	// Purchase (not bought) must be the default: ReadFairyData leaves it on every fairy but index 0.
	public enum FairyState { Purchase, Open, Use }

	public enum FairyTipType
	{
		AttackLevelUp, FairyAttackerLevelUp, HpLevelUp, DefLevelUp, DexLevelUp, FairyHealerLevelUp, SkillLevelUp, Equipment, Achievement, Story
	}

	public enum FairyType { Attaker, Healer }

	public enum GameNewButtonUIType { CHARACTER, SKILL, EQUIPMENT, ACHIEVEMENT, STORY }

	public enum GameResultType { NONE, WIN, TELEPORT }

	public enum GameState { NONE, WAIT, PLAY, WINCEREMONY, END }

	public enum GameTouchState { None, Attack, Heal }

	public enum GameTouchType { Push }

	public enum GoogleCloudDataType { CSD, UDSD }

	public enum HDCountryCode { NONE, KR, US, ES, JP, FR, CN, TW }

	public enum HeroSkillType { MAX = 10 }

	// Skill_Des nSkillUnlockType.
	public enum HeroSkillUnlockType { Att, SwordAtt, Hp, Def, Critical, Recovery }

	public enum HeroStatType { Att, SwordAtt, Hp, Def, CtPower, Heal, CtPercent, Dex, AttSpeed, AttCoolTime }

	public enum HudleRewardType { Gold, WeaponMaterial, ArmorMaterial, ShieldMaterial, HelmetMaterial, MagicStone }

	public enum ListViewType
	{
		FairyAttacker, FairyHealer, CharacterStatTab, CharacterStatTabGoldCheck, SkillGoldCheck, SkillUnlockCheck,
		EquipmentAll, EquipmentItemRefresh, AchievementRefresh, AchievementSolo
	}

	public enum MonsterType { }

	// Wave eStrongType: Boss marks the wave's boss row.
	public enum MonsterStrongType { Not, Boss }

	public enum PackageProductType
	{
		Gold, GoldBuff, MagicStone, EquipWeapon, EquipArmor, EquipShield, EquipHelmet, CharacterLevelUp,
		AttackFairy, HealFairy, AutoFairyAttackBuff, AutoFairyHealBuff
	}

	// PlayReward eRewardType.
	public enum PlayRewardType
	{
		Gold, MagicStone, EquipWeaponMaterial, EquipArmorMaterial, EquipShieldMaterial, EquipHelmet,
		BuffAutoSkill, BuffAutoSword, BuffAutoHeal, BuffGameSpeed, BuffGameGold
	}

	public enum PopupAddType { Overlap, PrevDelete, Push }

	public enum PopupAnimationType { Scale2 }

	public enum PopupType
	{
		ExitPopup, TreasurePopup, PreferencesPopup, PreferencesPopup2, BuffAdPopup, FairyChangePopup, StoryPopup, ReviewPopup,
		EmailSendPopup, PlayRewardPopup, GotoStorePopup, EquipAdPopup, CouponPopup, CheetPopup, EquipmentMaterialPopup,
		HudleRewardPopup, PackagePopup, GoldBuyPopup, SaveDataPopup, AppUpdatePopup, ContinuePopup, CouponTextPopup,
		BackupLoadPopup, LanguagePopup
	}

	// Skill list position = SkillType (Skill_Des order).
	public enum SkillType
	{
		AttackUp, SuperAttack, AttackSpeedUp, HeroDefUp, CriticalUp, CriticalPercentUp, AreaOfEffectAttack, AreaOfEffectFreeze, SwordisAngry, GoldUp
	}

	// Use: the skill is in use; nWaitTime holds the seconds until it can be used again.
	public enum SkillUseDataSaveState { NotUse, Use }

	public enum SocialType { GooglePlay }

	// Indexes the StoreBuffType-sized buff array: UseGoldBuff == StoreBuffType.Gold.
	public enum StoreBuffPackageType { UseGoldBuff = 4 }

	public enum StoreBuffType { AutoSkill, AutoSword, AutoHeal, GameSpeed, Gold, MAX }
}
