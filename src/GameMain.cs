using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using HDPopup;
using DefineEnum;

/// <summary>
/// Main scene controller. Start hands the scene's objects to DataManager, reads the tables and the save,
/// runs the initialisers and starts the wave; Update counts play time, spawns the wave's monsters on their
/// times and moves on when the wave is won, lost or changed.
/// </summary>
public class GameMain : MonoBehaviour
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
	public GameObject[] BuffAddPopup = new GameObject[(int)StoreBuffType.MAX];
	public UILabel[] BuffAddPopupLabel = new UILabel[(int)StoreBuffType.MAX];
	public UILabel[] BuffButtonTimeLabel = new UILabel[(int)StoreBuffType.MAX];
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

	public GameObject TabObject;
	public UILabel AchievementPopLabel;
	public UILabel PlayRewardLabel;
	public UILabel WorldBossLabel;

	const float WinCeremonyTime = 2f;
	const float AchievementPopTime = 2f;
	// The attacker fairy's volley rate while the auto attack runs.
	const float AutoAttackVolleyTime = 1f;

	private DataManager DM;
	private float m_fWaveTime;
	private float m_fCeremonyTime;
	private bool m_bAutoAttack;
	private float m_fAutoAttackTime;
	// The auto heal buff or the healer fairy's ability heals the hero whatever the touch does.
	public bool m_bAutoHeal;

	void Start()
	{
		DM = DataManager.instance;
		DM.GM = this;
		DM.CountUILabel = CountUILabel;
		DM.NewButtonObject = NewButtonObject;
		DM.CoinParent = CoinParent;
		RegisterCells();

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
		DM.SetStoryGoldBonus();
		DM.SetSkillInitialize();
		DM.FairyAbilityInitialize();
		DM.PlayRewardInitialize();
		DM.BuffItemActiveInitialize();
		DM.EquipmentInitialize();
		DM.GameHeroDataInit();
		PlayRewardNextProcess();
		DM.SkillButtonRefreshCallback += SkillButtonRefresh;
		SkillButtonRefresh();

		// StartWave also fills the counters (GameUICountLabelInit).
		StartWave();
	}

	// The tab lists' cells for ListManager's refreshes: each fairy's cells under its list, each tab's cells under
	// its two refreshes (CharacterStatTab and CharacterStatTabGoldCheck, and so on), the achievements under both achievement types.
	void RegisterCells()
	{
		List<GameObject>[] cells = new List<GameObject>[(int)ListViewType.AchievementRefresh];
		for (int t = 0; t < cells.Length; t++)
			cells[t] = new List<GameObject>();
		foreach (FairyCellObject cell in TabObject.GetComponentsInChildren<FairyCellObject>(true))
			cells[(int)ListViewType.FairyAttacker + (int)cell.m_eFairyType].Add(cell.gameObject);
		foreach (CellBase cell in TabObject.GetComponentsInChildren<CellBase>(true))
		{
			cells[(int)ListViewType.CharacterStatTab + 2 * (int)cell.m_eTabType].Add(cell.gameObject);
			cells[(int)ListViewType.CharacterStatTabGoldCheck + 2 * (int)cell.m_eTabType].Add(cell.gameObject);
		}
		for (int t = 0; t < cells.Length; t++)
			ListManager.GetInstance().addList((ListViewType)t, cells[t]);
		List<AchievementCellData> achievements = new List<AchievementCellData>(TabObject.GetComponentsInChildren<AchievementCellData>(true));
		ListManager.GetInstance().addList(ListViewType.AchievementRefresh, achievements);
		ListManager.GetInstance().addList(ListViewType.AchievementSolo, achievements);
	}

	/// <summary>
	/// Resets the wave's data for m_nNowWave and lets its monsters come.
	/// </summary>
	void StartWave()
	{
		DM.GameResetDataInit();
		DM.SetGameResult(DefineEnum.GameResultType.NONE);
		DM.GameUICountLabelInit();
		// The boss that waits at the end of these ten waves.
		WorldBossLabel.text = HDText.TextManager.instance.GetText(DM.GetNowWorldBossInfo().strMonsterName);
		m_fWaveTime = 0f;
		DM.m_eGameState = DefineEnum.GameState.PLAY;
		DM.AttackHealActiveSetting(true);

		// A hurdle wave gives its reward; the first wave of a story may show its scenario.
		DM.HudleReward();
		int scenario = DM.GetShowStoryFlag();
		if (scenario >= 0)
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.StoryPopup).GetComponent<StoryPopup>().ScenarioSetting(scenario);
	}

	void Update()
	{
		// The back key as on the title screen: nothing under the indicator, else the top popup closes, else ExitPopup.
		if (Application.platform == RuntimePlatform.Android && Input.GetKeyUp(KeyCode.Escape) && !Indicator.instance.m_bIndicatorFlag
			&& !PopupManager.instance.AndroidBackKeyPopupCheck())
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.ExitPopup);

		// Play time counts while the game runs (a paused game has no deltaTime).
		int seconds = (int)DM.TotalPlayTime;
		DM.TotalPlayTime += Time.deltaTime;
		DM.PlayRewardTime += Time.deltaTime;
		if ((int)DM.TotalPlayTime != seconds)
			DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.TotalPlayTime);
		// The next play reward is offered once its play time is reached and no other popup is open.
		if (!DM.PlayRewardAllCompleteFlag && DM.PlayRewardTime >= DM.NowPlayRewardData().nPlayTime && PopupManager.instance.PopupOpenCount() == 0)
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.PlayRewardPopup);

		// The auto attack presses the attack button again on each volley.
		if (m_bAutoAttack && (m_fAutoAttackTime += Time.deltaTime) >= AutoAttackVolleyTime)
		{
			m_fAutoAttackTime = 0f;
			AttackButton.SendMessage("OnPress", true);
		}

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
				DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.DeathAfterLive);
				StartWave();
			}
			break;
		case DefineEnum.GameState.WINCEREMONY:
			// The wave is over: the attack and heal buttons show inactive until the next one starts.
			if (m_fCeremonyTime == 0f)
				DM.AttackHealActiveSetting(false);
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

	// Leaving the app keeps what was earned since the last save.
	void OnApplicationPause(bool pause)
	{
		if (pause)
			DM.SaveDataFile();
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

	public void PreferencesButtonClick()
	{
		PopupManager.instance.CreatePopup(DefineEnum.PopupType.PreferencesPopup);
	}

	// The first unbought package for the current wave, at most once an hour of play.
	public void PackagePopupOpen()
	{
		if (!DM.GetPackagePopupActivePossible())
			return;
		int index = DM.GetPackageProduct(DM.m_nNowWave);
		if (index < 0)
			return;
		DM.PackagePopupActiveTimeCycle = DM.TotalPlayTime;
		GameObject popup = PopupManager.instance.CreatePopup(DefineEnum.PopupType.PackagePopup);
		popup.GetComponent<PackagePopup>().PackageSetting(DM.vPackageProductData[index]);
	}

	public void StoryButtonClick()
	{
		PopupManager.instance.CreatePopup(DefineEnum.PopupType.StoryPopup).GetComponent<StoryPopup>().StorySetting();
	}

	public void ReviewPopupOpen()
	{
		if (!DM.bReviewPopupCompleteFlag)
			PopupManager.instance.CreatePopup(DefineEnum.PopupType.ReviewPopup);
	}

	// Speed 2 while on; a paused game gets it when it resumes.
	public void AccSpeedBuff(bool flag)
	{
		if (DM.m_bGamePause)
			DM.GameSpeedBackup = flag ? 2f : 1f;
		else
			DM.GameSpeed = flag ? 2f : 1f;
	}

	// The auto attack holds the attack button down and fires a volley every AutoAttackVolleyTime; the auto heal heals
	// beside it. A fairy with the automatic ability keeps them on after the buff ends.
	public void AutoAttackBuff(bool flag)
	{
		m_bAutoAttack = flag || DM.GetFairyAbility(FairyType.Attaker, FairyAbilityType.AutoHeal) != 0;
		m_fAutoAttackTime = 0f;
		AttackButton.SendMessage("OnPress", m_bAutoAttack);
	}

	public void AutoHealBuff(bool flag)
	{
		m_bAutoHeal = flag || DM.GetFairyAbility(FairyType.Healer, FairyAbilityType.AutoHeal) != 0 || DM.GetFairyAbility(FairyType.Healer, FairyAbilityType.Revival) != 0;
	}

	// A skill's button shows once the skill is unlocked.
	void SkillButtonRefresh()
	{
		for (int i = 0; i < SkillButtonObject.Length; i++)
			SkillButtonObject[i].gameObject.SetActive(DM.m_vHeroSkillData[i].bSkillUnlockStateFlag);
	}

	// The auto upgrade buttons spend gold (materials for equipment) on the cheapest levels, then refresh the lists.
	public void HeroStatAutoUpgradeButtonClick()
	{
		if (!DM.HeroStatAutoUpgrade())
			return;
		ListManager.GetInstance().UpgradeAllCell(ListViewType.CharacterStatTab);
		ListManager.GetInstance().UpgradeAllCell(ListViewType.SkillUnlockCheck);
	}

	public void SkillAutoUpgradeButtonClick()
	{
		DM.SkillAutoUpgrade();
	}

	public void EquipmentAutoUpgradeButtonClick()
	{
		DM.EquipmentAutoUpgrade();
		ListManager.GetInstance().UpgradeAllCell(ListViewType.EquipmentItemRefresh);
	}

	// The potion: PosionUseMagicGold stones fill the hero's HP (PosionButtonX shows when no stones are left).
	public void PosionButtonClick()
	{
		if (DM.m_nMagicStone < DM.PosionUseMagicGold)
			return;
		DM.UseMagicStone(DM.PosionUseMagicGold);
		DM.HeroManager[0].Stat.HP = DM.HeroManager[0].Stat.HPMax;
	}

	public void ClickHideTab()
	{
		DM.m_bHideFlag = !DM.m_bHideFlag;
		TabObject.SetActive(!DM.m_bHideFlag);
	}

	// The tab buttons (the store tab is PreferencesPopup.MagicStoneButtonClick): ListManager refreshes the active tab's
	// cells only, so the chosen tab's cells are written anew as it shows.
	public void CharacterTabClick()
	{
		ChangeTab(ActiveTabType.Character, ListViewType.CharacterStatTab);
	}

	public void SkillTabClick()
	{
		ChangeTab(ActiveTabType.Skill, ListViewType.SkillUnlockCheck);
	}

	public void EquipmentTabClick()
	{
		ChangeTab(ActiveTabType.Equipment, ListViewType.EquipmentItemRefresh);
	}

	void ChangeTab(ActiveTabType tab, ListViewType list)
	{
		DM.m_eActiveTabType = tab;
		ListManager.GetInstance().UpgradeAllCell(list);
	}

	// Shows the reward that comes next, or nothing once all are taken.
	public void PlayRewardNextProcess()
	{
		PlayRewardLabel.gameObject.SetActive(!DM.PlayRewardAllCompleteFlag);
		if (!DM.PlayRewardAllCompleteFlag)
			PlayRewardLabel.text = DM.NowPlayRewardData().eRewardType + " x" + DM.NowPlayRewardData().nRewardCount;
	}

	public IEnumerator StartAchievementPop(string comment)
	{
		DM.AchievementPopFlag = true;
		AchievementPopLabel.text = comment;
		AchievementPopLabel.gameObject.SetActive(true);
		yield return new WaitForSeconds(AchievementPopTime);
		AchievementPopLabel.gameObject.SetActive(false);
		DM.AchievementPopFlag = false;
	}
}
