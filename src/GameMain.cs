using UnityEngine;
using System.Collections;
using DormeBex;

/// <summary>
/// Main scene controller. Start hands the scene's objects to DataManager, reads the tables and the save,
/// runs the initialisers and starts the wave; Update counts play time, spawns the wave's monsters on their
/// times and moves on when the wave is won, lost or changed.
/// </summary>
public partial class GameMain : MonoBehaviour
{
	public GameObject AttackerFairy;
	public GameObject HealerFairy;
	public SkeletonAnimation AttackerFairyAnimation;
	public SkeletonAnimation HealerFairyAnimation;
	public GameObject AttackerBackgroundEffect;
	public GameObject HealerBackgroundEffect;
	public UIButton AttackButton;
	public UISprite AttackButtonSprite;
	public UIButton HealButton;
	public UISprite HealButtonSprite;
	public GameObject[] BuffAddPopup = new GameObject[5];
	public UILabel[] BuffAddPopupLabel = new UILabel[5];
	public UILabel[] BuffButtonTimeLabel = new UILabel[5];
	public GameObject CharacterParent;
	public Collider2D[] GroundCollider2D;
	public Transform NGUICoinParent;
	public GameObject PosionButtonX;
	public UIButton[] SkillButtonObject;
	public UIReuseGrid StoreScrollGrid;
	public UIScrollView StoreScrollView;
	public UIToggle StoreToggleObject;
	public bool SwordNoToMonsterFlag;
	public Transform camTransform;

	// Scene objects handed to DataManager, which outlives the scene.
	public Transform CoinParent;
	public UILabel[] CountUILabel = new UILabel[3];
	public GameObject[] NewButtonObject = new GameObject[5];

	const float WinCeremonyTime = 2f;

	private DataManager DM;
	private float m_fWaveTime;
	private float m_fCeremonyTime;

	void Start()
	{
		DM = DataManager.instance;
		DM.GM = this;
		DM.CountUILabel = CountUILabel;
		DM.NewButtonObject = NewButtonObject;
		DM.CoinParent = CoinParent;

		PopupManager.instance.PopupReset();
		PopupManager.instance.PopupSetting();

		DM.LocalDataRead();
		ResourceManager.GetInstance().Initialize();
		DM.ReadDataFile();

		HeroObject hero = CharacterParent.GetComponentInChildren<HeroObject>();
		DM.HeroManager.Clear();
		DM.HeroManager.Add(hero);
		EquipmentManager.GetInstance().HeroEquipmentInitailize(hero.GetComponent<SkeletonAnimation>());

		DM.AchievementInitialize();
		DM.Storyinitialize();
		DM.SetSkillInitialize();
		DM.FairyAbilityInitialize();
		DM.PlayRewardInitialize();
		DM.BuffItemActiveInitialize();
		DM.EquipmentInitialize();
		DM.GameHeroDataInit();
		DM.GameUICountLabelInit();

		StartWave();
	}

	/// <summary>
	/// Resets the wave's data for m_nNowWave and lets its monsters come.
	/// </summary>
	void StartWave()
	{
		DM.GameResetDataInit();
		DM.SetGameResult(DefineEnum.GameResultType.NONE);
		DM.GameUICountLabelInit();
		m_fWaveTime = 0f;
		DM.m_eGameState = DefineEnum.GameState.PLAY;
	}

	void Update()
	{
		// Play time counts while the game runs (a paused game has no deltaTime).
		int seconds = (int)DM.TotalPlayTime;
		DM.TotalPlayTime += Time.deltaTime;
		DM.PlayRewardTime += Time.deltaTime;
		if ((int)DM.TotalPlayTime != seconds)
			DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.TotalPlayTime);

		switch (DM.m_eGameState)
		{
		case DefineEnum.GameState.PLAY:
			m_fWaveTime += Time.deltaTime * DM.GameSpeed;
			while (DM.m_nMonsterCreatedIndex < DM.vGameWaveData.Count && DM.vGameWaveData[DM.m_nMonsterCreatedIndex].fCreateTime <= m_fWaveTime)
			{
				CreateMonster(DM.vGameWaveData[DM.m_nMonsterCreatedIndex], DM.m_nMonsterCreatedIndex);
				DM.m_nMonsterCreatedIndex++;
			}
			if (DM.HeroManager[0].Stat.CharacterState == DefineEnum.CharacterState.DIE)
			{
				// A lost wave is fought again with the hero healed.
				DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.Death);
				DM.GameHeroDataInit();
				StartWave();
			}
			break;
		case DefineEnum.GameState.WINCEREMONY:
			m_fCeremonyTime += Time.deltaTime;
			if (m_fCeremonyTime >= WinCeremonyTime)
			{
				m_fCeremonyTime = 0f;
				NextWave();
			}
			break;
		case DefineEnum.GameState.END:
			// GoGameWave moved to another wave.
			DM.GameHeroDataInit();
			StartWave();
			break;
		}
	}

	void NextWave()
	{
		DM.m_nNowWave++;
		if (DM.m_nNowWave > DM.m_nLastPlayWave)
			DM.m_nLastPlayWave = DM.m_nNowWave;
		DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.WaveClear);
		DM.Storyinitialize();
		DM.GameHeroDataInit();
		StartWave();
		DM.SaveDataFile();
	}

	void CreateMonster(DefineStruct.WaveData data, int number)
	{
		DefineStruct.MonsterStat stat = DM.vMonsterStat[(DM.m_nTotalLevel - 1) * 170 + data.nMonsterIndex];
		GameObject monster = Instantiate(ResourceManager.GetInstance().GetMonsterObject(stat.strPrefabName), Vector3.zero, transform.rotation) as GameObject;
		monster.transform.parent = CharacterParent.transform;
		monster.GetComponent<MonsterObject>().Init(data, number);
	}
}
