using UnityEngine;
using System.Collections.Generic;
#if UNITY_ANDROID
using OpenUDID;
using Purchasing;
#elif UNITY_IPHONE
using System.Security.Cryptography;

#endif

public partial class DataManager : MonoBehaviour
{
	#region Singleton
	private static DataManager _instance;
	public static DataManager instance
	{
		get
		{
			if(_instance == null) // if there is no instance already
			{
				_instance = FindObjectOfType<DataManager>(); // check again
				if( _instance == null ) // if (still) there is no instance already
				{
					GameObject go = new GameObject("DataManager"); // create a game object
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<DataManager>(); // add the `Singleton() class to the new game object
				}
			}
			return _instance;
		}
	}
#endregion

#region MonsterManager
	public List<MonsterObject> MonsterManager;
#endregion

#region MonsterAttackList
	public List<MonsterObject> MonsterAttackList;
#endregion

#region HeroManager
	public List<HeroObject> HeroManager;
	#endregion


#region LocalTime
	// 로컬 시간 스피드 조절하는 변수 (스킬 사용 시 변경 함)
	public HDModel.SecValueFloat	fLocalTime;
	public float LocalTime {
		set {fLocalTime.Value = value;}
		get {return fLocalTime.Value;}
	}
	#endregion

#region TotalPlayTime
	// 플레이 시간 누적
	public HDModel.SecValueFloat	fTotalPlayTime;
	public float TotalPlayTime {
		set {fTotalPlayTime.Value = value;}
		get {return fTotalPlayTime.Value;}
	}
#endregion

#region PlayRewardTime
	// 플레이 시간 누적 (파티타임 용)
	public HDModel.SecValueFloat fPlayRewardTime;
	public float PlayRewardTime {
		set {fPlayRewardTime.Value = value;}
		get {return fPlayRewardTime.Value;}
	}
#endregion

#region NowWave
	// 현재 wave
	public HDModel.SecValueInt32	nNowWave;
	public int m_nNowWave {
		set {nNowWave.Value = value;}
		get {return nNowWave.Value;}
	}
#endregion

#region LastPlayWave
	// 마지막 플레이된 wave. 광고 보고 이어하기 시 사용됨
	public HDModel.SecValueInt32	nLastPlayWave;
 	public int m_nLastPlayWave {
		set {nLastPlayWave.Value = value;}
		get {return nLastPlayWave.Value;}
	}
#endregion

#region MonsterKillScore
	// 몬스터 킬 스코어
	public HDModel.SecValueInt32	nMonsterKillScore;
	public int m_nMonsterKillScore {
		set {nMonsterKillScore.Value = value;}
		get {return nMonsterKillScore.Value;}
	}
#endregion

#region MonsterCreatedIndex
	// 생성되는 몬스터의 인덱스
	public HDModel.SecValueInt32	nMonsterCreatedIndex;
	public int m_nMonsterCreatedIndex {
		set {nMonsterCreatedIndex.Value = value;}
		get {return nMonsterCreatedIndex.Value;}
	}
#endregion
	
#region MonsterAddCreatedCount
	//Floor별 템생성 몬스터 생성카운트
	public HDModel.SecValueInt32	nMonsterAddCreatedCount;
	public int m_nMonsterAddCreatedCount {
		set {nMonsterAddCreatedCount.Value = value;}
		get {return nMonsterAddCreatedCount.Value;}
	}
	#endregion

#region WaveInMaxMonsterCount
	//1 Wave시 캐릭터가 끝까지 전진했을 때 생성되는 몬스터 카운트
	public HDModel.SecValueInt32	nWaveInMaxMonsterCount;
	public int m_nWaveInMaxMonsterCount {
		set {nWaveInMaxMonsterCount.Value = value;}
		get {return nWaveInMaxMonsterCount.Value;}
	}
#endregion

#region WaveinDieMonsterCount
	//1 Wave시 캐릭터가 끝까지 갔을 때 죽어있을 몬스터 카운트 (다 죽었다면 현재 웨이브 끝)
	public HDModel.SecValueInt32	nWaveinDieMonsterCount;
	public int m_nWaveinDieMonsterCount {
		set {nWaveinDieMonsterCount.Value = value;}
		get {return nWaveinDieMonsterCount.Value;}
	}
#endregion

#region WaveInMaxGoldCount
	//캐릭터가 현재층에서 얻을 수 있는 최대 골드
	public HDModel.SecValueInt32	nWaveInMaxGoldCount;
	public int m_nWaveInMaxGoldCount {
		set {nWaveInMaxGoldCount.Value = value;}
		get {return nWaveInMaxGoldCount.Value;}
	}
#endregion
	

#region DeathAfterLiveCount
	//결투장 사망 후 부활 횟수 파티 보상을 위해서 카운트
	public HDModel.SecValueInt32	nDeathAfterLiveCount;
 	public int m_nDeathAfterLiveCount {
		set {nDeathAfterLiveCount.Value = value;}
		get {return nDeathAfterLiveCount.Value;}
	}
#endregion

#region TouchHealCount
	//터치로 포션 먹은 횟수
	public HDModel.SecValueInt32	nTouchHealCount;
	public int m_nTouchHealCount {
		set {nTouchHealCount.Value = value;}
		get {return nTouchHealCount.Value;}
	}
#endregion

#region DeathCount
	//결투장에서 죽은 횟수
	public HDModel.SecValueInt32	nDeathCount;
	public int m_nDeathCount {
		set {nDeathCount.Value = value;}
		get {return nDeathCount.Value;}
	}
#endregion

#region SkillUseCount
	//스킬 사용 횟수
	public HDModel.SecValueInt32	nSkillUseCount;
	public int m_nSkillUseCount {
		set {nSkillUseCount.Value = value;}
		get {return nSkillUseCount.Value;}
	}
#endregion

#region CharacterUpgradeCount
	//영웅 차 횟수/
	public HDModel.SecValueInt32	nCharacterUpgradeCount;
	public int m_nCharacterUpgradeCount {
		set {nCharacterUpgradeCount.Value = value;}
		get {return nCharacterUpgradeCount.Value;}
	}
#endregion

#region SkillUpgradeCount
	//스킬 차 횟수
	public HDModel.SecValueInt32	nSkillUpgradeCount;
	public int m_nSkillUpgradeCount {
		set {nSkillUpgradeCount.Value = value;}
		get {return nSkillUpgradeCount.Value;}
	}
#endregion

#region MonsterKillCount
	//몬스터 처치 횟수
	protected HDModel.SecValueInt32	nMonsterKillCount;
	public int m_nMonsterKillCount {
		set {nMonsterKillCount.Value = value;}
		get {return nMonsterKillCount.Value;}
	}
#endregion
 
#region GetItemCount
	//아이템을 획득했던 횟수
	public HDModel.SecValueInt32	nGetItemCount;
	public int m_nGetItemCount {
		set {nGetItemCount.Value = value;}
		get {return nGetItemCount.Value;}
	}
#endregion
 
#region TreasureBoxGetCount
	//보물상자를 연 횟수
	public HDModel.SecValueInt32	nTreasureBoxGetCount;
	public int m_nTreasureBoxGetCount {
		set {nTreasureBoxGetCount.Value = value;}
		get {return nTreasureBoxGetCount.Value;}
	}
#endregion

#region WatchAdCount
	//광고를 본 횟수
	public HDModel.SecValueInt32	nWatchAdCount;
	public int m_nWatchAdCount {
		set {nWatchAdCount.Value = value;}
		get {return nWatchAdCount.Value;}
	}
#endregion

#region EquipmentUpgradeCount
	//장비를 강화한 횟수 
	public HDModel.SecValueInt32	nEquipmentUpgradeCount;
	public int m_nEquipmentUpgradeCount {
		set {nEquipmentUpgradeCount.Value = value;}
		get {return nEquipmentUpgradeCount.Value;}
	}
#endregion

#region AchievementCompleteCount
	//업적을 완료한 횟수
	public HDModel.SecValueInt32	nAchievementCompleteCount;
	public int m_nAchievementCompleteCount {
		set {nAchievementCompleteCount.Value = value;}
		get {return nAchievementCompleteCount.Value;}
	}
#endregion

#region StoryGoldBonus
	// 스토리로 인한 추가 골드 보너스
	public HDModel.SecValueFloat	fStoryGoldBonus;
	public float m_fStoryGoldBonus {
		set {fStoryGoldBonus.Value = value;}
		get {return fStoryGoldBonus.Value;}
	}
#endregion

#region WaveStartTime
	// 웨이브 시작 한 시간
	public float m_fWaveStartTime;
#endregion

#region GameSpeed
	// 게임 스피드 조절 변수 변경: 전체적인 게임 스피드조절하는 변수 (레벨 증가시 작아짐)
	public HDModel.SecValueFloat	fGameSpeed;
	public float GameSpeed {
		set {fGameSpeed.Value = value;}
		get {return fGameSpeed.Value;}
	}
	public HDModel.SecValueFloat	fGameSpeedBackup;
	public float GameSpeedBackup {
		set {fGameSpeedBackup.Value = value;}
		get {return fGameSpeedBackup.Value;}
	}
#endregion
	
#region PosicionUseMagicGold
	//물마석 포션을 먹을때 소모통 요정 마석의 값을 저장
	public HDModel.SecValueInt32	nPosionUseMagicGold;
	public int PosionUseMagicGold {
		set { nPosionUseMagicGold.Value = value; }
		get { return nPosionUseMagicGold.Value; }
	}
	#endregion

#region HeroAttLevel
	public HDModel.SecValueInt32	nHeroAttLevel;
	public int m_nHeroAttLevel {
		set {nHeroAttLevel.Value = value;}
		get {return nHeroAttLevel.Value;}
	}
#endregion

#region HeroSwordLevel
	public HDModel.SecValueInt32	nHeroSwordLevel;
	public int m_nHeroSwordLevel {
		set {nHeroSwordLevel.Value = value;}
		get {return nHeroSwordLevel.Value;}
	}
	#endregion

#region HeroHpLevel
	public HDModel.SecValueInt32	nHeroHpLevel;
	public int m_nHeroHpLevel {
		set {nHeroHpLevel.Value = value;}
		get {return nHeroHpLevel.Value;}
	}
#endregion

#region HeroDefLevel
	public HDModel.SecValueInt32	nHeroDefLevel;
	public int m_nHeroDefLevel {
		set {nHeroDefLevel.Value = value;}
		get {return nHeroDefLevel.Value;}
	}
#endregion

#region HeroCriticalLevel
	public HDModel.SecValueInt32	nHeroCriticalLevel;
	public int m_nHeroCriticalLevel {
		set {nHeroCriticalLevel.Value = value;}
		get {return nHeroCriticalLevel.Value;}
	}
#endregion

#region HeroRecoveryLevel
	public HDModel.SecValueInt32	nHeroRecoveryLevel;
	public int m_nHeroRecoveryLevel {
		set {nHeroRecoveryLevel.Value = value;}
		get {return nHeroRecoveryLevel.Value;}
	}
#endregion
	
#region GOLD
	//현재 가지고 있는 골드양
	public HDModel.SecValueInt64	nGold;
	public long m_nGold {
		set {nGold.Value = value;}
		get {return nGold.Value;}
	}
#endregion

#region MagicStoneGet
	//현재 가지고 있는 마법석 양
	public HDModel.SecValueInt32	nMagicStone;
	public int m_nMagicStone {
		set {nMagicStone.Value = value;}
		get {return nMagicStone.Value;}
	}
#endregion

#region TotalLevel
	//영웅이 마의 탑 몇층을 돌파 했는지
	public HDModel.SecValueInt32	nTotalLevel;
	public int m_nTotalLevel {
		set {nTotalLevel.Value = value;}
		get {return nTotalLevel.Value;}
	}
#endregion

#region AccGold
	//해당 지역에서 획득한 총합 골드
	public HDModel.SecValueInt64	nAccGold;
	public long m_nAccGold {
		set {nAccGold.Value = value;}
		get {return nAccGold.Value;}
	}
#endregion

#region AccMagicStone
	//해당 지역에서 획득한 총합 마석
	public HDModel.SecValueInt32	nAccMagicStone;
	public int m_nAccMagicStone {
		set {nAccMagicStone.Value = value;}
		get {return nAccMagicStone.Value;}
	}
	#endregion
	
#region FreeRevivalCount
	//무료 부활 이벤트 몇번 남았는지 (스토리 파티타임을 위한 변수)
	public HDModel.SecValueInt32	nFreeRevivalCount;
	public int m_nFreeRevivalCount {
		set {nFreeRevivalCount.Value = value;}
		get {return nFreeRevivalCount.Value;}
	}
#endregion

#region HeroCurrentPosition
	// 캐릭터 위치를 보정하는 값 저장할 벡터 대기중에는 x축 기준으로 150
	public Vector2[] HeroCurrentPosition = new Vector2[4];
#endregion

#region WaveTestValue
	// 웨이브 테스트 값 300마리 몬스터 셋팅 되었는지 확인용
	public int WaveTestValue = 1;
	#endregion
	
#region Hero
	//요정
	public HDModel.SecValueFloat[]	fFairyAttacker = new HDModel.SecValueFloat[4];
	public float FairyAttacker(DefineEnum.FairyAbilityType type) { return fFairyAttacker[(int)type].Value;}
	public void FairyAttacker(DefineEnum.FairyAbilityType type, float fValue) { fFairyAttacker[(int)type].Value = fValue;}
	public void addFairyAttacker(DefineEnum.FairyAbilityType type, float fValue) { fFairyAttacker[(int)type].Value += fValue;}
	
	public HDModel.SecValueFloat[]	fFairyHeal = new HDModel.SecValueFloat[4];
	public float FairyHealer(DefineEnum.FairyAbilityType type) { return fFairyHeal[(int)type].Value;}
	public void FairyHealer(DefineEnum.FairyAbilityType type, float fValue) { fFairyHeal[(int)type].Value = fValue;}
	public void addFairyHealer(DefineEnum.FairyAbilityType type, float fValue) { fFairyHeal[(int)type].Value += fValue;}

#endregion

	//레이어 배치 기본값 세팅
	public float[] MonsterZlayer = new float[] {0.1f, 0.2f, 0.3f, 0.4f, 0.5f};
	
	//캐릭터를 가지고 있는 리스트 
	public List<DefineStruct.HeroStat> vHeroStat;
	public List<DefineStruct.MonsterStat> vMonsterStat;
	public List<DefineStruct.WaveData> vWaveData;
	public List<DefineStruct.CharacterUpgradeGold> vCharacterUpgradeData;
	public List<DefineStruct.EquipmentData> vEquipmentData;
	
	public List<DefineStruct.AchievementInfo> vAchievementInfo;
	public List<DefineStruct.AchievementTitleInfo> vAchievementTitleInfo;
	public List<DefineStruct.GPAchievementInfo> vGPAchievementInfo;
	public List<DefineStruct.StoryInfo> vStoryInfo;
	
	public List<DefineStruct.HeroSkillInfo> vHeroSkillInfo;
	public List<DefineStruct.HeroSkillUpgradeInfo> vHeroSkillUpgradeInfo;

	public List<DefineStruct.FairyTip> vFairyTipInfo;
	public float[] FairyTipTime = new float[15];

	public List<DefineStruct.DropItemInfo>	vDropItemInfo;

	public List<DefineStruct.StoreCashInfo>	vStoreCashInfo;
	public List<DefineStruct.StoreBuffInfo>	vStoreBuffInfo;

	public List<DefineStruct.FairyInfo>		vHealerFairyInfo;
	public List<DefineStruct.FairyInfo>		vAttackerFairyInfo;

	public List<DefineStruct.HudleRewardInfo>	vHudleRewardInfo;
	public List<DefineStruct.HudleRewardData>	vHudleRewardData;

	public List<DefineStruct.PackageProductInfo>	vPackageProductInfo;
	public List<DefineStruct.PackageProductData>	vPackageProductData;
	public Dictionary<DefineEnum.EquipmentType, int> m_vEquipStorage;

	//업적 체크를 위한 데이터 저장소
	public Dictionary<DefineEnum.AchievementConditionType, DefineStruct.AchievementInfo> m_vAchievementData;
	public List<DefineStruct.StoryInfo> m_vStoryData;
	
	public Dictionary<int, int> m_vMonsterDeathCountData;
	public List<DefineStruct.HeroSkillData> m_vHeroSkillData;
	public List<DefineStruct.DropItemInfo> m_vHeroItemData;
	public List<DefineStruct.PlayRewardData>	m_vPlayRewardData;

	public List<CoinObject> m_vCoinObjectList;
	public List<ItemObject> m_vItemObjectList;
	public List<GameObject> m_vSwordObjectList;
	public List<DefineStruct.StoryStepData> m_vStoryStepList;

	public Dictionary<int, DefineStruct.SkillUsedInfo> vSkillUsedInfo;

	public List<DefineStruct.WaveData> vGameWaveData;
	
	public bool GameLoseTreasureBoxFlag;

	public DefineEnum.GameResultType m_eGameResultType;
	public DefineEnum.GameState m_eGameState;
	//캐릭터 스텟이 변경되었는지
	public bool m_bChangeCharacterStatRefreshFlag;
	//장비로 인해 캐릭터 스텟이 변경되었는지
	public bool m_bEquipCharacterStatRefreshFlag;
	public bool m_bEquipStatRefreshFlag;
	
	public int m_nBuyEquipCost = 10000;
	
	public bool PlayRewardAllCompleteFlag;
	
	public int NowPlayRewardIndex;
	
	public UILabel[] CountUILabel = new UILabel[3];
	
	public UIReuseGrid StoryGrid;
	public UIReuseGrid AchievementGrid;
	public UIReuseGrid SkillGrid;
	public bool m_bStoryShowFlag;
	
	public GameObject[] NewButtonObject = new GameObject[5];
	#region 목표 달성 버튼 New 표시
	public bool AutoSkillCheckFlag;
	public bool AutoAchievementFlag;
	public bool AutoCharacterStatUpgradeFlag;
	#endregion

	public bool NotSaveFlag;

	#region 언어
	public int MonsterAttackNumber;
	public MonsterObject AttackMonsterTemp;
	#endregion

	#region StoreBuff
	public DefineStruct.StoreBuffData[] m_vStoreBuffData;
	public DefineEnum.StoreBuffType m_eNowBuffType;
	public int[] m_vStoreBuffAddData = new int[(int)DefineEnum.StoreBuffType.MAX];
	public bool[] m_vStoreBuffActiveFlag = new bool[(int)DefineEnum.StoreBuffType.MAX];
	#endregion

	public CommonHeader CH;

	public Transform CoinParent;
	public GameMain GM;


	public DefineEnum.GameTouchState m_eGameTouchState;
	public DefineEnum.GameTouchType m_eGameTouchType = DefineEnum.GameTouchType.Push;
	public bool m_bHeroRevivalFlag = false;


	public DefineEnum.ActiveTabType m_eActiveTabType;
	
	public bool AchievementPopFlag;
	public float fStoryNewButtonTime;
	
	public int[] SkillUpgradeMax = new int[(int)DefineEnum.HeroSkillType.MAX];
	
	//팝업 대기 시점 변수 세팅
	public int nReviewPopupActiveCount;
	public bool bReviewPopupCompleteFlag;
	public bool bReviewPopupBackgroundFlag;

	//일반 변수
	public bool m_bGamePause;

	private string buffStringFormat = "30초 남았습니다.\n지금광고를 보면\n{0}분 추가";

	private string GoldFormat = "{0:#,##0}";
	
	//쿠폰 코드 
#region 쿠폰코드
	public string m_strToken;
	public bool m_GCMTokenCallbackFlag = false;
	static string m_sFileDataEncryptionKey = SystemInfo.deviceUniqueIdentifier.Substring(0, 4) + "YOUR_FILE_KEY_SUFFIX" ;
	static string m_sFileDataEncryptionKeyUpVerion = "YOUR_FILE_KEY" ;

	private Dictionary<int, string> vCouponUseData;
	private string m_strCouponDataMD5;
	private List<DefineStruct.couponObject> vCouponLocalData;
	
	static readonly string CouponPath = "Data/Coupon";
	
	static readonly string strCouponPassword = "YOUR_COUPON_PASSWORD";
	static readonly byte[] saltBytes = System.Text.Encoding.UTF8.GetBytes("YOUR_SALT_HERE"); 
#endregion

	//스토리 세팅
	#region StoryNew
	public GameObject[] CharacterCellObjects = new GameObject[6];
	#endregion
	//요정 팁 
	

	public int m_nFairyTipOrderIndex;
	public float m_fFiaryTipOpenTime;

#region PackageProduct
	public float PackagePopupActiveTimeCycle;
#endregion
	//GaugeOnOff
	public bool GaugeOnOffFlag;

	public bool m_bAttackButtonFlag;
	public bool m_bHealButtonFlag;

	//Hide 적용 변수
	public bool m_bHideFlag = false;

	public bool bSignFlag;
	public string marketURL;
	private int m_nSaveBackupDataIndex;
	private bool m_bNowSavingFlag;
	public bool GoldBuyCompleteFlag;
	public bool PlayRewardGetFlag;
	private int SaveBackupDataCount;
	private bool LoadDataFileCompleteFlag;
	private long SaveDataFileVersion;
	public bool AdPlayFlag;
	public bool m_bPlayRewardWaitingFlag;
	public bool m_bBackupFileLoadFlag;
	public bool m_bPaidVersionFlag;
	public DefineEnum.HDCountryCode m_eCountryCode;

	public bool[] m_bTutorialProgress = new bool[13];
	public bool m_bBGMFlag = true;
	public bool m_bSoundFlag = true;
	public bool m_bPushNotificationFlag = true;
	public bool m_bFirstPlayFlag = true;
	public int BuffPopupDepth = 7;
	public System.DateTime[] AdLimitTimeDate = new System.DateTime[(int)DefineEnum.StoreBuffType.MAX];

	public event SkillButtonDelegate SkillButtonRefreshCallback;
	public event WaveButtonDelegate WaveButtonCallback;
	public event SuperAttackSkillDelegate SuperAttackSkillCallback;
	public event AchievementTitleDelegate AchievementTitleCallback;
	
	void Awake ()
	{
		SecValueInitialize();

		CH = CommonHeader.GetInstance();
		HeroManager = new List<HeroObject>();
		MonsterManager = new List<MonsterObject>();
		MonsterAttackList = new List<MonsterObject>();

		m_vEquipStorage = new Dictionary<DefineEnum.EquipmentType, int>();
		m_vAchievementData = new Dictionary<DefineEnum.AchievementConditionType, DefineStruct.AchievementInfo>();
		m_vStoryData = new List<DefineStruct.StoryInfo>();
		m_vMonsterDeathCountData = new Dictionary<int, int>();
		m_vHeroSkillData = new List<DefineStruct.HeroSkillData>();
		m_vHeroItemData = new List<DefineStruct.DropItemInfo>();
		m_vPlayRewardData = new List<DefineStruct.PlayRewardData>();
		m_vCoinObjectList = new List<CoinObject>();
		m_vItemObjectList = new List<ItemObject>();
		m_vSwordObjectList = new List<GameObject>();

		vSkillUsedInfo = new Dictionary<int, DefineStruct.SkillUsedInfo>();

		vCouponUseData = new Dictionary<int, string>();

		m_vStoryStepList = new List<DefineStruct.StoryStepData>();

		LocalTime	= 0.0f;
		m_nMonsterCreatedIndex = 0;
		m_nMonsterAddCreatedCount = 0;
		
		HeroCurrentPosition[0] = new Vector2(150, 880);
		HeroCurrentPosition[1] = new Vector2(150,900);
		HeroCurrentPosition[2] = new Vector2(150,900);
		HeroCurrentPosition[3] = new Vector2(150,900);

		vHeroStat = new List<DefineStruct.HeroStat>();
		vMonsterStat = new List<DefineStruct.MonsterStat>();
		vWaveData = new List<DefineStruct.WaveData>();
		vCharacterUpgradeData = new List<DefineStruct.CharacterUpgradeGold>();
		vEquipmentData = new List<DefineStruct.EquipmentData>();

		vAchievementInfo = new List<DefineStruct.AchievementInfo>();
		vAchievementTitleInfo = new List<DefineStruct.AchievementTitleInfo>();
		vGPAchievementInfo = new List<DefineStruct.GPAchievementInfo>();
		vStoryInfo = new List<DefineStruct.StoryInfo>();

		vHeroSkillInfo = new List<DefineStruct.HeroSkillInfo>();
		vHeroSkillUpgradeInfo = new List<DefineStruct.HeroSkillUpgradeInfo>();

		vFairyTipInfo = new List<DefineStruct.FairyTip>();
		
		vDropItemInfo = new List<DefineStruct.DropItemInfo>();

		vStoreCashInfo = new List<DefineStruct.StoreCashInfo>();
		vStoreBuffInfo = new List<DefineStruct.StoreBuffInfo>();

		vHealerFairyInfo = new List<DefineStruct.FairyInfo>();
		vAttackerFairyInfo = new List<DefineStruct.FairyInfo>();

		vHudleRewardInfo = new List<DefineStruct.HudleRewardInfo>();
		vHudleRewardData = new List<DefineStruct.HudleRewardData>();

		vPackageProductInfo = new List<DefineStruct.PackageProductInfo>();
		vPackageProductData = new List<DefineStruct.PackageProductData>();
		
		vCouponLocalData = new List<DefineStruct.couponObject>();
		vGameWaveData = new List<DefineStruct.WaveData>();

		m_eGameState = DefineEnum.GameState.NONE;
		m_nTotalLevel = 1;
		
		m_eGameResultType = DefineEnum.GameResultType.NONE;
		for(int i=0;i<(int) DefineEnum.EquipmentType.MAX;i++)
		{
			m_vEquipStorage.Add((DefineEnum.EquipmentType)i , 0);
		}
		m_nAchievementCompleteCount = 0;
		m_bStoryShowFlag = false;
		m_vStoreBuffData = new DefineStruct.StoreBuffData[(int)DefineEnum.StoreBuffType.MAX];
		for(int i=0 ; i<m_vStoreBuffData.Length ; ++i)
		{
			m_vStoreBuffData[i] = new DefineStruct.StoreBuffData();
		}

		StartCoroutine(StoryNewButtonTimeProcess());
		for(int i=0; i<m_vStoreBuffActiveFlag.Length; ++i)
		{
			m_vStoreBuffAddData[i] = 0;
			m_vStoreBuffActiveFlag[i] = false;
		}
		
		for(int i =0;i<(int)DefineEnum.HeroSkillType.MAX;++i) 
		{
			DefineStruct.SkillUsedInfo a = new DefineStruct.SkillUsedInfo();
			a.eNowUsedState = DefineEnum.SkillUseDataSaveState.NotUse;
			a.nWaitTime = 0;
			vSkillUsedInfo.Add(i,a);
		}

		//버프 팝업 가중 시간 세팅
		if (m_eCountryCode == DefineEnum.HDCountryCode.KR)
		{
			CommonHeader.GetInstance ().AdBuffTime = 3 * 60;
		}
		else
		{
			CommonHeader.GetInstance ().AdBuffTime = 2 * 60;
		}
		
	}
	
	void SecValueInitialize()
	{
		fLocalTime = new HDModel.SecValueFloat();
		fTotalPlayTime = new HDModel.SecValueFloat();
		fPlayRewardTime = new HDModel.SecValueFloat();
		PlayRewardTime = 0;
		nNowWave = new HDModel.SecValueInt32(5f);
		m_nNowWave = 1;
		nLastPlayWave = new HDModel.SecValueInt32(5f);
		m_nLastPlayWave = 1;
		nMonsterKillScore = new HDModel.SecValueInt32(5f);
		m_nMonsterKillScore = 0;
		nMonsterCreatedIndex = new HDModel.SecValueInt32(5f);
		m_nMonsterCreatedIndex = 0;
		nMonsterAddCreatedCount = new HDModel.SecValueInt32(5f);
		m_nMonsterAddCreatedCount = 0;
		nWaveInMaxMonsterCount = new HDModel.SecValueInt32(5f);
		m_nWaveInMaxMonsterCount = 0;
		nWaveinDieMonsterCount = new HDModel.SecValueInt32(5f);
		m_nWaveinDieMonsterCount = 0;
		nWaveInMaxGoldCount = new HDModel.SecValueInt32(5f);
		m_nWaveInMaxGoldCount = 0;
		nDeathAfterLiveCount = new HDModel.SecValueInt32(5f);
		m_nDeathAfterLiveCount = 0;
		nTouchHealCount = new HDModel.SecValueInt32(5f);
		m_nTouchHealCount = 0;
		nDeathCount = new HDModel.SecValueInt32(5f);
		m_nDeathCount = 0;
		nSkillUseCount = new HDModel.SecValueInt32(5f);
		m_nSkillUseCount = 0;
		nCharacterUpgradeCount = new HDModel.SecValueInt32(5f);
		m_nCharacterUpgradeCount = 0;
		nSkillUpgradeCount = new HDModel.SecValueInt32(5f);
		m_nSkillUpgradeCount = 0;
		nMonsterKillCount = new HDModel.SecValueInt32(5f);
		m_nMonsterKillCount = 0;
		nGetItemCount = new HDModel.SecValueInt32(5f);
		m_nGetItemCount = 0;
		nTreasureBoxGetCount = new HDModel.SecValueInt32(5f);
		m_nTreasureBoxGetCount = 0;
		nWatchAdCount = new HDModel.SecValueInt32(5f);
		m_nWatchAdCount = 0;
		nEquipmentUpgradeCount = new HDModel.SecValueInt32(5f);
		m_nEquipmentUpgradeCount = 0;
		nAchievementCompleteCount = new HDModel.SecValueInt32(5f);
		m_nAchievementCompleteCount = 0;
		fStoryGoldBonus = new HDModel.SecValueFloat();
		m_fStoryGoldBonus = 0.0f;
		fGameSpeed = new HDModel.SecValueFloat();
		GameSpeed = 1.0f;
		fGameSpeedBackup = new HDModel.SecValueFloat();
		GameSpeedBackup = 1.0f;
		nPosionUseMagicGold = new HDModel.SecValueInt32(5f);
		PosionUseMagicGold = 3;
		nHeroAttLevel = new HDModel.SecValueInt32(5f);
		m_nHeroAttLevel = 0;
		nHeroSwordLevel = new HDModel.SecValueInt32(5f);
		m_nHeroSwordLevel = 0;
		nHeroHpLevel = new HDModel.SecValueInt32(5f);
		m_nHeroHpLevel = 0;
		nHeroDefLevel = new HDModel.SecValueInt32(5f);
		m_nHeroDefLevel = 0;
		nHeroCriticalLevel = new HDModel.SecValueInt32(5f);
		m_nHeroCriticalLevel = 0;
		nHeroRecoveryLevel = new HDModel.SecValueInt32(5f);
		m_nHeroRecoveryLevel = 0;
		nGold = new HDModel.SecValueInt64(5f);
		m_nGold = 0;
		nMagicStone = new HDModel.SecValueInt32(5f);
		m_nMagicStone = 0;
		nTotalLevel = new HDModel.SecValueInt32(5f);
		m_nTotalLevel = 1;
		nAccGold = new HDModel.SecValueInt64(5f);
		m_nAccGold = 0;
		nAccMagicStone = new HDModel.SecValueInt32(5f);
		m_nAccMagicStone = 0;
		nFreeRevivalCount = new HDModel.SecValueInt32(5f);
		m_nFreeRevivalCount = 0;

		for (int i = 0; i < 4; i++)
		{
			fFairyAttacker[i] = new HDModel.SecValueFloat();
			fFairyAttacker[i].Value = 0;
		}
		
		for (int i = 0; i < 4; i++)
		{
			fFairyHeal[i] = new HDModel.SecValueFloat();
			fFairyHeal[i].Value = 0;
		}
	}

	void Start ()
	{
		
	}

        public void GameResetDataInit()
        {
		NotSaveFlag = false;
		m_nMonsterCreatedIndex = 0;
		m_nWaveInMaxMonsterCount = 0;
		m_nWaveinDieMonsterCount = 0;
		m_nWaveInMaxGoldCount = 0;
		PosionUseMagicGold = 3;
		m_fWaveStartTime = Time.realtimeSinceStartup;
		vGameWaveData.Clear();
		for (int i = 0; i < vWaveData.Count; ++i)
	        {
                	if (vWaveData[i].nWave - 1 == (m_nNowWave - 1) % 1000)
			{
                        	DefineStruct.WaveData temp = vWaveData[i];
                        	vGameWaveData.Add(temp);
	                        m_nWaveInMaxGoldCount += vMonsterStat[temp.nMonsterIndex].nGoldMax;
				m_nWaveInMaxMonsterCount++;
                	}
                }
	
		HeroManager[0].AnimationPlayRun();
		HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.MOVE;
		
		for(int i = 0; i < MonsterManager.Count; i++)
		{
			if(MonsterManager[i] != null)
			{
				MonsterManager[i].DeleteObject();
			}
		}

		MonsterManager.Clear();
		MonsterAttackList.Clear();
		
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, isUpgradePossible());
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible());
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, isEquipUpgradePossible());
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.STORY, isStoryPossible());
		
		m_vSwordObjectList.Clear();
		MonsterZlayer[0] = -0.2f;
		MonsterZlayer[1] = -0.1f;
		MonsterZlayer[2] = 0.3f;
		MonsterZlayer[3] = 0.4f;
		MonsterZlayer[4] = 0.5f;
		
		
		NextLevelMonsterStatDataSetting ();
		//웨이브 다음 레벨기준애서 몬스터 데이터 셋팅하면 됨
		m_nTotalLevel = Mathf.CeilToInt(m_nNowWave / 1000f);
        }
}
