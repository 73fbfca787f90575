/*
 * Plain records for table rows and save state, filled by DataManager's readers and read by the
 * scene, its cells and popups; none holds logic. A class record is shared by reference, so a field
 * set on one taken from a list changes the stored record. A struct taken from a list is a copy and
 * must be written back to change it. This includes the struct items in the reward and package
 * product lists.
 */
using System.Collections.Generic;
using DefineEnum;

// The game's data records, filled by the DataManager table and save readers.
namespace DefineStruct
{
	public class AchievementInfo
	{
		public int nIndex;
		public int nOrder;
		public AchievementRewardType eRewardType;
		public AchievementType eType;
		public int nRewardCount;
		public string strName;
		public string strText;
		public long nRewardConditionCount;
		public long nRewardConditionCountMax;
		public bool bCompleteFlag;
	}

	public struct AchievementTitleInfo
	{
		public int nIndex;
		public int nNeedAchievementCount;
		public string strText;
	}

	public struct CharacterUpgradeGold
	{
		public int nIndex;
		public int nAttValue;
		public int nSwordValue;
		public int nHpValue;
		public int nDefValue;
		public int nCtPowerValue;
		public int nHealValue;
	}

	public struct couponObject
	{
	}

	public class DropItemInfo
	{
		public int nIndex;
		public string strItemName;
		public string strItemText;
		public int nItemCount;
	}

	public struct EquipmentData
	{
		public int nIndex;
		public int nType;
		public int nTypeIndex;
		public int nGrade;
		public int nAbilityValue;
		public string nImageIndex;
		public int nMaterialsIndex;
		public int nMaterialNeedCount;
		public int nStrengthStep;
		public string strName;
	}

	/// <summary>
	/// FairyCellObject picks a record from the attacker or healer list by its own fairy type and a
	/// position. While ePurchaseState is Purchase, a tap spends nFairyPrice magic stones, and only
	/// if that many are held. Otherwise the tap makes it the fairy in use. The row's label is
	/// strName's text, a space and the state's name.
	/// </summary>
	public class FairyInfo
	{
		public int nIndex;
		public FairyType nFairyType;
		public int nFairyIndex;
		/// <summary>
		/// Holds a FairyAbilityType value; 0 is None.
		/// </summary>
		public int nFairySkillType;
		public string strName;
		public string strSkillComment;
		public int nFairyPrice;
		public FairyState ePurchaseState;
	}

	public struct FairyTip
	{
		public int nIndex;
		public string strTextCode;
	}

	public class GPAchievementInfo
	{
		public int nIndex;
		public AchievementType eType;
		public string strCode;
		public int nRewardCondition;
		public bool bCompleteFlag;
	}

	public struct HeroSkillInfo
	{
		public int nSkillIndex;
		public string strSkillName;
		public string strSkillText;
		public string strSkillNextText;
		public int nSkillType;
		public string strSkillUnlockText;
		public int nSkillUnlockType;
		public int nSkillUnlockCondition;
	}

	public class HeroSkillData
	{
		public int nIndex;
		public int nSkillLevel;
		/// <summary>
		/// GameMain shows skill button i only while entry i of DataManager's skill data list has
		/// this set, so that list's order must match the buttons.
		/// </summary>
		public bool bSkillUnlockStateFlag;
		public bool bSkillUseFlag;
		public float fSkillAbility;
		public int nSkillUpCost;
		public int nSkillCoolTime;
		public int nUnlockCount;
		public int nSkillUnlockType;
	}

	public struct HeroSkillUpgradeInfo
	{
		public int nIndex;
		public int nSkillIndex;
		public int nSkillLevel;
		public int nSkillUpCost;
		public float nSkillAbility;
		public int nSkillCoolTime;
	}

	public struct HeroStat
	{
		public int nIndex;
		public int nLevel;
		public int nAtt;
		public int nSwordEnergyAtt;
		public float fAttSpeed;
		public float fCoolTime;
		public int nHp;
		public int nDef;
		public float nCtPower;
		public int nCtPercent;
		public int nDex;
		public int nHeal;
	}

	// A struct: ReadHudleData reuses one variable for several Adds.
	public struct HudleRewardInfo
	{
		public int nIndex;
		public HudleRewardType eRewardType;
		public int eRewardValue;
	}

	public class HudleRewardData
	{
		public int nWaveIndex;
		public bool bCompleteFlag;
		public List<HudleRewardInfo> RewardInfo;
	}

	/// <summary>
	/// GameMain.CreateMonster reads row (m_nTotalLevel - 1) * 170 + the wave row's nMonsterIndex,
	/// so rows come in blocks of 170 per total level: at level 2, monster 5 is row 175.
	/// strPrefabName names the prefab ResourceManager hands back.
	/// </summary>
	public struct MonsterStat
	{
		public int nIndex;
		public MonsterType eType;
		public int nAtt;
		public float AttRevisionValue;
		public float HpRevisionValue;
		public float GoldRevisionValue;
		public float fAttSpeed;
		public float fCoolTime;
		public long nHp;
		public int nDef;
		public int nCtp;
		public int nCt;
		public int nDex;
		public float nMove;
		public float nMoveAniSpeed;
		public int nDropItemIndex;
		public int nDropItemCount;
		public int nDropItemPercent;
		public int nGoldMin;
		public int nGoldMax;
		public int nShowMin;
		public int nShowMax;
		public float fMonsterScale;
		public string strMonsterName;
		public string strPrefabName;
		public string strPrefabSkinName;
		public string strMissilePrefabName;
		public string strComment;
		public string strMonsterMent;
		public string strHeroMent;
	}

	// A struct: ReadPackageData reuses one variable for several Adds.
	public struct PackageProductInfo
	{
		public int nPackageIndex;
		public PackageProductType eProductType;
		public int eProductValue;
	}

	public class PackageProductData
	{
		public int nPackageIndex;
		public bool bPackageBuyFlag;
		public List<PackageProductInfo> PackageProductInfo;
		public string strPackageTitle;
		public string strPackageLittleTitle;
		public int nPackageConditionLevel;
	}

	public class PlayRewardData
	{
		public int nIndex;
		/// <summary>
		/// GameMain offers this reward once DataManager's PlayRewardTime reaches nPlayTime seconds
		/// and no popup is open. Its label reads the eRewardType name, " x" and nRewardCount, as in
		/// "Gold x500".
		/// </summary>
		public int nPlayTime;
		public PlayRewardType eRewardType;
		public int nRewardCount;
		public bool bRewardCompleteFlag;
	}

	public class SkillUsedInfo
	{
		public SkillUseDataSaveState eNowUsedState;
		public int nWaitTime;
	}

	public struct StoreBuffData
	{
		public bool bUseFlag;
		public float fTime;
	}

	public struct StoreBuffInfo
	{
		public int nIndex;
		public BuffBuyType nType;
		public int nPrice;
		public int nTime;
		public string strBuffName;
		public string strBuffText;
	}

	public struct StoreCashInfo
	{
		public int nIndex;
		public int nCashBase;
		public int nRewardMagicStone;
		public int nBonusMagicStone;
		public float fPriceToiOS;
		public int nPriceToAndroid;
		public float fPriceToAndroidUS;
	}

	public class StoryInfo
	{
		public int nIndex;
		public int[] nWantedIndex;
		public int nWantedNowCount;
		public int nWantedMaxCount;
		public int nBonusGold;
		public int nScenarioIndex;
		public bool bCompleteFlag;
		public bool bStoryScenePlayFlag;
		public string strTitleText;
		public string strText;
		public string strQuestText;
		public string strProgression;
		public int nWorldIndex;
		public int nPortrait;
	}

	public struct StoryStepData
	{
		public int nScenarioIndex;
		public string strImageName;
		public int nPositionY;
	}

	public struct WaveData
	{
		public int nIndex;
		public int nWave;
		public int nMonsterIndex;
		public MonsterStrongType eStrongType;
		/// <summary>
		/// GameMain spawns rows in list order while fCreateTime is at most the wave time, which
		/// runs GameSpeed times faster than real time. Rows must be sorted by time, because one
		/// behind a later row waits for it. At speed 2, a row at 3 spawns after 1.5 real seconds.
		/// </summary>
		public float fCreateTime;
	}
}
