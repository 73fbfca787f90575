// Game tuning values, one shared instance.
public class CommonHeader
{
	private static CommonHeader _instance;

	public static CommonHeader GetInstance()
	{
		if (_instance == null)
		{
			_instance = new CommonHeader();
		}
		return _instance;
	}

	public string GameVersion = "1.0.0";
	public string GoldFormat = "{0:#,##0}";
	// {0} minutes, {1} seconds; with hours: {0} hours, {1} minutes, {2} seconds.
	public string TimeFormat = "{0:00}:{1:00}";
	public string HourTimeFormat = "{0:00}:{1:00}:{2:00}";

	// Package prices by package index 0..6: won on Android, dollars on iOS.
	public int[] AndroidPackageSaleCost = { 3300, 9900, 33000, 55000, 5500, 1100, 11000 };
	public int[] AndroidPackageSalePrevCost = { 6600, 19800, 66000, 110000, 11000, 3300, 22000 };
	public float[] iOSPackageSaleCost = { 2.99f, 8.99f, 29.99f, 49.99f, 4.99f, 0.99f, 9.99f };
	public float[] iOSPackageSalePrevCost = { 5.99f, 17.99f, 59.99f, 99.99f, 9.99f, 2.99f, 19.99f };

	// Seconds an ad adds to a buff, and the extra seconds per StoreBuffType for repeated ads.
	public int AdBuffTime = 180;
	public int[] AddBuffTime = { 300, 300, 300, 300, 300 };

	public int AutoSkillAllDamageMonsterCount = 3;

	public float FairyAddAttack = 0.1f;
	public float FairyAddHeal = 0.1f;
	public int FairyAttackAccDamageCount = 10;
	public float FairyattackAccDamagePercent = 0.1f;
	public int FairyCriticalAttackChancePercent = 10;
	public float FairyCriticalAttackAddPercent = 2.0f;
	public int FairyHealAccCount = 10;
	public float FairyHealAccPercent = 0.1f;

	public bool HeroInvincibility = false;
	// Stat gained per hero level.
	public int HeroStatAttackAcc = 4;
	public int HeroStatSwordAttackAcc = 5;
	public int HeroStatHPAcc = 20;
	public int HeroStatDefAcc = 1;
	public float HeroStatCriticalPowerAcc = 2.0f;
	public int HeroStatHealAcc = 3;
	public float HeroStunTime = 2.0f;
	// Gold added to a stat's upgrade price per level.
	public int HeroUpgradeAttackAcc = 10;
	public int HeroUpgradeSwordAttackAcc = 10;
	public int HeroUpgradeHpAcc = 8;
	public int HeroUpgradeDefAcc = 10;
	public int HeroUpgradeHealAcc = 8;

	// Attack growth of generated monster blocks (past wave 1000).
	public float MonsterAttackRepeatValue1 = 0.5f;
	public float MonsterAttackRepeatValue6_11 = 0.1f;
	public float MonsterAttackRepeatValue16_17 = 0.2f;
	public float MonsterAttackRepeatValueOther = 0.03f;
	public float MonsterGoldMinAcc = 6.0f;
	public float MonsterGoldMaxAcc = 12.0f;

	public int PackageCharacterLevelUpCount = 20;
	public float SkillHeroDefUp = 2.0f;
	public float StoryExclamationIconActiveTime = 180.0f;
	public int StoryGap = 10;
}
