/*
 * Drops reward coins onto the screen and handles shake effects, fairy selection and abilities,
 * play rewards, story entries, package offers, ad cooldowns, coupons and encryption for the shared
 * game manager. Most methods read or change state held on this class and on GM, and many that
 * change owned data end with SaveDataFile. Coin rewards are coroutines that create one coin per
 * step with a delay between steps and then add one more coin for any gold left over. Fairy changes
 * follow a fixed order: mark the purchase state, swap the Spine asset, rebuild the ability values,
 * refresh the list UI and save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.IO;			// 데이터파일
using System;				

using System.Xml.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using HDSound;
using HDPopup;
using DefineStruct;
using DefineEnum;

// 게임 전반에 걸친 부분을 담당하는 매니저
public partial class DataManager : MonoBehaviour 
{
	// 코인 획득 한번에 떨어짐(머니에)
	// 코드 변경됨: 코인 갯수로 시간차 규정 --> 코인 개수 조정안임 --> 시간 차로 규정 변경
	IEnumerator PlayRewardTimeGapCreateCoin(float time, int gold, GameObject parentObject, bool magicstone = false, CoinGetType type = CoinGetType.Achievement)
	{
		// The flag marks the reward as in progress until the final wait finishes. The time scale
		// is set to 1 because WaitForSeconds counts scaled time and would not advance while the
		// game is frozen.
		m_bPlayRewardWaitingFlag = true;
		Time.timeScale = 1.0f;
		int GoldCreateCount = 0;
		int Backup = gold;
		// Coin count by amount: 1 to 10 gold gives one coin per gold, 11 to 999 gives 5, 1000 to
		// 10000 gives 7, and more gives 10. Zero or negative gold makes no coins, and no leftover
		// coin either, because Backup is not positive.
		if (gold <= 10) GoldCreateCount = gold;
		else if (gold > 10 && gold <= 999)			GoldCreateCount = 5;
		else if (gold >= 1000 && gold <= 10000)		GoldCreateCount = 7;
		else										GoldCreateCount = 10;

		for (int i = 0; i < GoldCreateCount; ++i)
		{			

			GameObject CoinObjects = Instantiate(ResourceManager.GetInstance().NGUICoinObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;
			CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();
			// Setting the parent in Unity keeps the world position. The coin is therefore placed
			// at the origin of parentObject first and then moved under the shared coin parent
			// without changing where it appears.
			CoinObjects.transform.parent = parentObject.transform;
			CoinObjects.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			CoinObjects.transform.parent = GM.NGUICoinParent;
			CoinObjects.transform.localScale = new Vector3(1.0f, 1.0f);
			CoinTemp.Init(type);
			// Each coin carries the whole part of the share, and the rest follows as one extra coin.
			// For example, 23 gold makes five coins of 4 each, Backup becomes 23 - 5*4 = 3, and one
			// extra coin of 3 follows.
			CoinTemp.m_fGold = GoldCreateCount == 0 ? gold : gold / GoldCreateCount;
			// Backup keeps track of the gold not yet given out, so the coins always add up to the
			// full amount.
			Backup -= (int)CoinTemp.m_fGold;
			// Collisions with every ground collider are turned off, so the coin is not stopped by
			// the ground.
			for (int groundCount = 0; groundCount < GM.GroundCollider2D.Length; groundCount++)
			{
				Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(),
										  GM.GroundCollider2D[groundCount]);
			}

			yield return new WaitForSeconds(time);
		}
		// This extra coin holds what the integer division left over, so it can be smaller than the
		// other coins.
		if (Backup > 0)
		{
			GameObject CoinObjects = Instantiate(ResourceManager.GetInstance().NGUICoinObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;
			CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();
			CoinObjects.transform.parent = parentObject.transform;
			CoinObjects.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			CoinObjects.transform.parent = GM.NGUICoinParent;
			CoinObjects.transform.localScale = new Vector3(1.0f, 1.0f);
			CoinTemp.Init(type);
			CoinTemp.m_fGold = Backup;
			for (int groundCount = 0; groundCount < GM.GroundCollider2D.Length; groundCount++)
			{
				Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(),
										  GM.GroundCollider2D[groundCount]);
			}
		}
		// After one more second the game is frozen again, and only then is the waiting flag
		// cleared.
		yield return new WaitForSeconds(1.0f);
		Time.timeScale = 0.0f;
		m_bPlayRewardWaitingFlag = false;
	}

	// 코인 획득 한번에 떨어짐(머니에)
	// 코드 변경됨: 코인 갯수로 시간차 규정 --> 코인 개수 조정안임 --> 시간 차로 규정 변경
	IEnumerator TimeGapCreateCoin(float time, int gold, GameObject parentObject, bool magicstone = false, CoinGetType type = CoinGetType.Achievement)
	{
		int GoldCreateCount = 0;
		int Backup = gold;
		if (gold <= 10) GoldCreateCount = gold;
		else if (gold > 10 && gold <= 999)			GoldCreateCount = 5;
		else if (gold >= 1000 && gold <= 10000)		GoldCreateCount = 7;
		else										GoldCreateCount = 10;

        // This works like PlayRewardTimeGapCreateCoin but does not change the time scale or the
        // waiting flag, and it passes magicstone to Init. For example, 1500 gold gives seven coins
        // of 214 each (1498 in total), followed by one extra coin of 2.
        for (int i = 0; i < GoldCreateCount; ++i)
        {
            GameObject CoinObjects = Instantiate(ResourceManager.GetInstance().NGUICoinObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;
            CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();
            CoinObjects.transform.parent = parentObject.transform;
            CoinObjects.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            CoinObjects.transform.parent = GM.NGUICoinParent;
            CoinObjects.transform.localScale = new Vector3(1.0f, 1.0f);
            CoinTemp.Init(type, magicstone);
            CoinTemp.m_fGold = GoldCreateCount == 0 ? gold : gold / GoldCreateCount;
            Backup -= (int)CoinTemp.m_fGold;
            for (int groundCount = 0; groundCount < GM.GroundCollider2D.Length; groundCount++)
            {
                Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(),
                                          GM.GroundCollider2D[groundCount]);
            }

            yield return new WaitForSeconds(time);
        }
        if (Backup > 0)
        {
            GameObject CoinObjects = Instantiate(ResourceManager.GetInstance().NGUICoinObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;
            CoinObject CoinTemp = CoinObjects.GetComponent<CoinObject>();
            CoinObjects.transform.parent = parentObject.transform;
            CoinObjects.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            CoinObjects.transform.parent = GM.NGUICoinParent;
            CoinObjects.transform.localScale = new Vector3(1.0f, 1.0f);
            CoinTemp.Init(type, magicstone);
            CoinTemp.m_fGold = Backup;
            for (int groundCount = 0; groundCount < GM.GroundCollider2D.Length; groundCount++)
            {
                Physics2D.IgnoreCollision(CoinObjects.GetComponent<Collider2D>(),
                                          GM.GroundCollider2D[groundCount]);
            }
        }
	}

	// 화면 흔들림 처리
	public IEnumerator CameraShake ( float EndTime, float Shake = 0.03f)
	{
		// Elapsed time grows by deltaTime times GameSpeed, so the shake lasts EndTime in
		// game-speed time.
		float ShakeTime = 0.0f;
		while (EndTime > ShakeTime)
		{
			GM.camTransform.localPosition = Vector3.zero + (UnityEngine.Random.insideUnitSphere * Shake);
			ShakeTime += Time.deltaTime * GameSpeed;
			yield return null;
		}
		// The camera is put back at its local origin, not at where it was before the shake.
		GM.camTransform.localPosition = Vector3.zero;
	}

	// 오브젝트(2D) 흔들림 처리
	public IEnumerator ObjectShake(Transform trans, float EndTime, float Shake = 0.01f)
	{
		// 화면전환에 따른 워크어라운드
		float ShakeTime = 0.0f;
		// The first 0.03 of the delay counts toward EndTime, because ShakeTime is not reset. With
		// EndTime 0.5, the visible shaking lasts about 0.47.
		while (ShakeTime < 0.03f)
		{
			ShakeTime += Time.deltaTime * GameSpeed;
			yield return null;
		}

		// The resting position is read after the delay, so any movement during the delay becomes
		// the position the object returns to.
		Vector3 BackupPosition = trans.localPosition;
		while (EndTime > ShakeTime)
		{
			trans.localPosition = BackupPosition +  (UnityEngine.Random.insideUnitSphere * Shake);
			ShakeTime += Time.deltaTime * GameSpeed;
			yield return null;
		}
		trans.localPosition = BackupPosition;
	}

	// 오로 전사의 경우엔 pos를 넘겨줄 필요가 없어서 파라미터를 비움
	public void SwordLockMonster()
	{
		StartCoroutine(SwordLock());
	}

	// 오로의 스턴 스킬 사용중에 몬스터를 잠시 멈춰준다.
	IEnumerator SwordLock( )
	{
		// The flag stays true for HeroStunTime, measured in game-speed time, and is then cleared.
		GM.SwordNoToMonsterFlag = true;
		float SwordLockTime = 0.0f;
		while (SwordLockTime < CommonHeader.GetInstance().HeroStunTime)
		{
			SwordLockTime += Time.deltaTime * GameSpeed;
			yield return null;
		}
		GM.SwordNoToMonsterFlag = false;
	}

	// 펫 변경
	public void FairyChange (FairyType type, int index)
	{
		// Attacker and Healer use separate lists, so selecting a fairy only changes the state of
		// fairies of the same kind.
		List<FairyInfo> List = null;
		switch (type)
		{
			case FairyType.Attaker: List = instance.vAttackerFairyInfo; break;
			case FairyType.Healer: List = instance.vHealerFairyInfo; break;
		}

		for(int i = 0; i < List.Count; i++)
		{
			// The selected index becomes Use, and any other fairy that was in Use goes back to
			// Open. This leaves at most one fairy of each kind in use.
			if (index == i)
			{
				List[i].ePurchaseState = FairyState.Use;
				if (List[i].nFairyType == FairyType.Attaker)
				{
					// The Spine asset name uses a 1-based number, so index 0 loads AttackerPet1.
					// Reset rebuilds the animation from the new asset.
					GM.AttackerFairy.GetComponent<SkeletonAnimation>().skeletonDataAsset = (SkeletonDataAsset)Resources.Load("Spine/Fairy/AttackerPet" + (index + 1));
					GM.AttackerFairy.GetComponent<SkeletonAnimation>().Reset();
					// Only index 5, the sixth fairy, turns on the background effect. Every other
					// index turns it off.
					if (index == 5)	GM.AttackerBackgroundEffect.SetActive(true);
					else			GM.AttackerBackgroundEffect.SetActive(false);
				}
				else
				{
					GM.HealerFairy.GetComponent<SkeletonAnimation>().skeletonDataAsset = (SkeletonDataAsset)Resources.Load("Spine/Fairy/HealerPet" + (index + 1));
					GM.HealerFairy.GetComponent<SkeletonAnimation>().Reset();
					if (index == 5)	GM.HealerBackgroundEffect.SetActive(true);
					else			GM.HealerBackgroundEffect.SetActive(false);
				}
			}
			else if (List[i].ePurchaseState == FairyState.Use)
			{
				List[i].ePurchaseState = FairyState.Open;
			}
		}
		ListManager.GetInstance().UpgradeAllCell(type == FairyType.Attaker ? 
			ListViewType.FairyAttacker : ListViewType.FairyHealer);
		SaveDataFile();
	}

	// 펫에 따른 스텟변화값 계산해줌 
	public float GetFairyAbility (FairyType eFairyType, FairyAbilityType eFairyAbilityType)
	{
		switch (eFairyType)
		{
			case FairyType.Attaker: return FairyAttacker(eFairyAbilityType);
			case FairyType.Healer: return FairyHealer(eFairyAbilityType);
			default: return 0.0f;
		}
	}

	// 펫 능력치 초기화
	public void FairyAbilityInitialize ()
	{
		// Ability values 0 to 3 are set to zero before they are rebuilt from owned fairies.
		for (int i = 0; i < 4; ++i)
		{
			FairyHealer((FairyAbilityType)i, 0.0f);
			FairyAttacker((FairyAbilityType)i, 0.0f);
		}

		for (int i = 0; i < vHealerFairyInfo.Count; ++i)
		{
			// Any fairy not in the Purchase state counts as owned. AddHeal10Percent is added
			// through the add method, so it stacks across owned fairies, while Revival and
			// AutoHeal are set to 1.
			if (vHealerFairyInfo[i].ePurchaseState != FairyState.Purchase)
			{
				FairyAbilityType type = (FairyAbilityType)vHealerFairyInfo[i].nFairySkillType;
				switch (type)
				{
					case FairyAbilityType.AddHeal10Percent:	addFairyHealer(type, CommonHeader.GetInstance().FairyAddHeal); break;
                    // For healers, both Revival and AutoHeal turn on AutoHealBuff. For attackers,
                    // only AutoHeal turns on AutoAttackBuff.
                    case FairyAbilityType.Revival:          FairyHealer(type, 1.0f); GM.AutoHealBuff(true); break;
					case FairyAbilityType.AutoHeal:		FairyHealer(type, 1.0f); GM.AutoHealBuff(true); break;
				}
			}

			// The fairy in use is applied again through FairyChange, which also refreshes its list
			// and saves each time.
			if (vHealerFairyInfo[i].ePurchaseState == FairyState.Use) instance.FairyChange(FairyType.Healer, i);
		}

		for (int i = 0; i < vAttackerFairyInfo.Count; ++i)
		{
			if (vAttackerFairyInfo[i].ePurchaseState != FairyState.Purchase)
			{
				FairyAbilityType type = (FairyAbilityType)vAttackerFairyInfo[i].nFairySkillType;
				switch (type)
				{
					case FairyAbilityType.AddHeal10Percent:	addFairyAttacker(type, CommonHeader.GetInstance().FairyAddAttack); break;
                    case FairyAbilityType.Revival:      FairyAttacker(type, 1.0f); break;
					case FairyAbilityType.AutoHeal:		FairyAttacker(type, 1.0f); GM.AutoAttackBuff(true); break;
				}
			}

			if (vAttackerFairyInfo[i].ePurchaseState == FairyState.Use) instance.FairyChange(FairyType.Attaker, i);
		}
	}

	// 펫 구입
	public void FairyBuy(FairyType eType, int FairyIndex)
	{
		FairyInfo data = null;
		switch(eType)
		{
			case FairyType.Attaker: data = vAttackerFairyInfo[FairyIndex]; break;
			case FairyType.Healer: data = vHealerFairyInfo[FairyIndex]; break;
		}

		// Setting the state to Open first is what makes the fairy owned. FairyChange then marks it
		// as Use, and the rebuild applies its skill.
		data.ePurchaseState = FairyState.Open;
		FairyChange(eType, FairyIndex);
		FairyAbilityInitialize();
		ListManager.GetInstance().UpgradeAllCell(ListViewType.CharacterStatTab);
		SaveDataFile();
	}

	// 게임 일시정지 처리
	public void GamePause(bool flag)
	{
		// Repeated calls with the same state do nothing, so the stored speed is not overwritten.
		if (m_bGamePause == flag) return;

		m_bGamePause = flag;
		if (flag)
		{
			for (int i = 0; i < MonsterManager.Count; ++i)
			{	
				MonsterManager[i].Pause(true);
			}
			// Only the first hero in HeroManager is paused or resumed.
			HeroManager[0].Pause(true);
			// The speed is only saved while it is not zero, so resuming restores the last running
			// speed and not 0.
			if (GameSpeed != 0) GameSpeedBackup = GameSpeed;
			GameSpeed = 0.0f;
            Time.timeScale = 0.0f;
		}
		else
		{
            Time.timeScale = 1.0f;
			GameSpeed = GameSpeedBackup;
			for (int i = 0; i < MonsterManager.Count; ++i)
			{
				MonsterManager[i].Pause(false);
			}
			HeroManager[0].Pause(false);
		}
	}

	// 플레이 리워드 초기화
	public void PlayRewardInitialize()
	{
		// The index is set to the first reward that is not complete. If every reward is complete,
		// the flag stays true and NowPlayRewardIndex keeps its old value.
		PlayRewardAllCompleteFlag = true;

		for(int i = 0; i < m_vPlayRewardData.Count; ++i)
		{
			if(m_vPlayRewardData[i].bRewardCompleteFlag == false)
			{
				PlayRewardAllCompleteFlag = false;
				NowPlayRewardIndex = i;
				break;
			}
		}
	}

	// 현재 해당되는 리워드 정보
	public PlayRewardData NowPlayRewardData(int index = 0)
	{
		// The index is relative to the current reward: 0 means the current one and 1 means the
		// next.
		return m_vPlayRewardData[NowPlayRewardIndex + index];
	}

	// 다음 리워드 여부 확인 용도 O :: X
	public bool NextPlayRewardBeFlag(int index = 1)
	{
		// For example, with 5 rewards, a current index of 3 and an offset of 1, the check is 5 >
		// 4, which is true.
		return m_vPlayRewardData.Count > (NowPlayRewardIndex + index);
	}

	// 현재 보상 받음
	public void GetPlayReward()
	{
		switch(m_vPlayRewardData[NowPlayRewardIndex].eRewardType)
		{
			case PlayRewardType.Gold:				StoreAndAchievAddGold(m_vPlayRewardData[NowPlayRewardIndex].nRewardCount); break;
			case PlayRewardType.MagicStone:			AddMagicStone(m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false); break;
			// Material rewards add to fixed hero item slots: weapon 0, armor 1, shield 2 and
			// helmet 3.
			case PlayRewardType.EquipWeaponMaterial:	m_vHeroItemData[0].nItemCount += m_vPlayRewardData[NowPlayRewardIndex].nRewardCount; break;
			case PlayRewardType.EquipArmorMaterial:	m_vHeroItemData[1].nItemCount += m_vPlayRewardData[NowPlayRewardIndex].nRewardCount; break;
			case PlayRewardType.EquipShieldMaterial:	m_vHeroItemData[2].nItemCount += m_vPlayRewardData[NowPlayRewardIndex].nRewardCount; break;
			case PlayRewardType.EquipHelmet:	m_vHeroItemData[3].nItemCount += m_vPlayRewardData[NowPlayRewardIndex].nRewardCount; break;
			case PlayRewardType.BuffAutoSkill: 		UseBuffItem(StoreBuffType.AutoSkill, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false); break;
			case PlayRewardType.BuffAutoSword: 		UseBuffItem(StoreBuffType.AutoSword, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false); break;
			case PlayRewardType.BuffAutoHeal: 		UseBuffItem(StoreBuffType.AutoHeal, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false); break;
			case PlayRewardType.BuffGameSpeed:		UseBuffItem(StoreBuffType.GameSpeed, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false); break;
			case PlayRewardType.BuffGameGold:		UseBuffItem(StoreBuffType.Gold, m_vPlayRewardData[NowPlayRewardIndex].nRewardCount, false); break;
		}

		// The current reward is marked complete, the index and timer move on, and the data is
		// saved before PlayRewardInitialize searches for the next incomplete reward.
		m_vPlayRewardData[NowPlayRewardIndex].bRewardCompleteFlag = true;
		NowPlayRewardIndex++;
		PlayRewardTime = 0.0f;
		SaveDataFile();
		PlayRewardInitialize();
		GM.PlayRewardNextProcess();
	}

	public void GetPlayRewardGold()
	{
		// This does the same bookkeeping as GetPlayReward but grants nothing here.
		m_vPlayRewardData[NowPlayRewardIndex].bRewardCompleteFlag = true;
		NowPlayRewardIndex++;
		PlayRewardTime = 0.0f;
		SaveDataFile();
		PlayRewardInitialize();
		GM.PlayRewardNextProcess();
	}

	// 스파인 초기 앵글 잡힘현상 해결
	public void UseMonsterSkeletonDataLoad()
	{
		for (int i = 0; i < ResourceManager.GetInstance().MonsterObjectList.Count; i++)
		{
			GameObject monsterObject = ResourceManager.GetInstance().MonsterObjectList[i].MonsterObject as GameObject;
			// GetSkeletonData is called on each monster prefab's asset so the skeleton data is
			// loaded before any monster is spawned.
			monsterObject.GetComponent<SkeletonAnimation>().skeletonDataAsset.GetSkeletonData(false);
		}
	}

	// 힐, 공격 활성화 유무에 따른 스킨변경 메소드
	public void AttackHealActiveSetting(bool flag)	
	{
		if (flag)
		{
			// When active, the heal and attack buttons get separate skins. When inactive, both
			// share ui_skill_19.
			GM.HealButtonSprite.spriteName = "ui_skill_15";
			GM.HealButton.normalSprite = "ui_skill_15";
			GM.AttackButtonSprite.spriteName = "ui_skill_16";
			GM.AttackButton.normalSprite = "ui_skill_16";
		}
		else
		{
			GM.HealButtonSprite.spriteName = "ui_skill_19";
			GM.HealButton.normalSprite = "ui_skill_19";
			GM.AttackButtonSprite.spriteName = "ui_skill_19";
			GM.AttackButton.normalSprite = "ui_skill_19";
		}
	}

	// 전설 초기화
	public void Storyinitialize()
	{
		// The wanted story count is the last wave divided by StoryGap, rounded up. Index counts
		// completed blocks of 1000 waves: wave 1250 gives ceil(1.25) - 1 = 1.
		int nLegendMaxCount = Mathf.CeilToInt((float)m_nLastPlayWave / (float)CommonHeader.GetInstance().StoryGap);
		int Index = Mathf.CeilToInt(instance.m_nLastPlayWave / 1000.0f) - 1;
		// Only entries past the current count are added, so calling this again adds nothing for
		// the same last wave.
		for (int i = m_vStoryData.Count; i < nLegendMaxCount; ++i)
		{
			StoryInfo Data = new StoryInfo();
			// New entries are copied field by field from templates that repeat every 100 entries,
			// so the template itself is never changed.
			StoryInfo Backup = vStoryInfo[i % 100];
			
			// 복사하는 부분
			Data.nWantedIndex = new int[5];
			for (int j = 0; j < Backup.nWantedIndex.Length; ++j)
			{
				Data.nWantedIndex[j] = Backup.nWantedIndex[j];
			}
			Data.strTitleText = Backup.strTitleText;
			Data.strText = Backup.strText;
			Data.strQuestText = Backup.strQuestText;
			Data.bCompleteFlag = Backup.bCompleteFlag;
			Data.bStoryScenePlayFlag = Backup.bStoryScenePlayFlag;
			Data.nWorldIndex = Backup.nWorldIndex;
			// The wanted count is multiplied by the 1000-wave block number. With Index 1, the
			// template count doubles.
			Data.nWantedMaxCount = Backup.nWantedMaxCount * (Index + 1);
			Data.nBonusGold = Backup.nBonusGold;
			Data.nScenarioIndex = Backup.nScenarioIndex;
			Data.strProgression = Backup.strProgression;
			Data.nPortrait = Backup.nPortrait;
			Data.nIndex = i;
			m_vStoryData.Add(Data);

		}

        // 몬스터를 120번 이상 도전할경우 한번 정도는 느낌표 발동
        if(fStoryNewButtonTime >= CH.StoryExclamationIconActiveTime)
        {
            // The time has already reached the threshold here, so the coroutine skips its loop and
            // only clamps the timer and updates the story button.
            StartCoroutine(StoryNewButtonTimeProcess());
        }
	}

    // 리더보드 업적 달성 팝업 시작
	public void StartAchievementPop(string comment)
	{
		if (!AchievementPopFlag)
		{
			StartCoroutine (GM.StartAchievementPop (comment));
			SoundManager.instance.PlaySound (HDSound.eSound.achievement_complete, false, 0.6f);
		}
    }
    // 사용가능한 몬스터 스킬이 존재하는지
    public bool isSkillUsePossible() {
        // Skills are never reported before wave 5. After that, one usable skill is enough: its
        // button must be active, it must not be in use, it must be unlocked and it must not be
        // marked as used.
        if(m_nLastPlayWave < 5)
            return false;
        for (int i = 0; i < GM.SkillButtonObject.Length; ++i)
        {
            if (GM.SkillButtonObject[i].isActiveAndEnabled && !m_vHeroSkillData[i].bSkillUseFlag 
                && m_vHeroSkillData[i].bSkillUnlockStateFlag && vSkillUsedInfo[i].eNowUsedState == SkillUseDataSaveState.NotUse)
            {
                return true;
            }
        }
        return false;
    }

    // 전설이 사용가능한지(전설의 상태창이 모두 클리어 or 새로운 전설이 마지막에 없음
    public bool isStoryPossible() {
        // The story button only turns on after the timer reaches its threshold and there are at
        // least two entries. The last entry is left out of the completion check.
        if (fStoryNewButtonTime >= CH.StoryExclamationIconActiveTime && m_vStoryData.Count > 1){
            for (int i = 0; i < m_vStoryData.Count - 1; ++i)
            {
                if (!m_vStoryData[i].bCompleteFlag)
                {
                    return true;
                }
            }
        }
        return false;
    }

    // 전설 버튼이 생성된후 3분 뒤 버튼에 느낌표 생성(UI가 느려지는 경우가 발생함)
    IEnumerator StoryNewButtonTimeProcess() {
        while(fStoryNewButtonTime < CH.StoryExclamationIconActiveTime)
        {
            // This counts Time.deltaTime without GameSpeed, so it pauses when the time scale is 0.
            fStoryNewButtonTime += Time.deltaTime;
            yield return null;
        }
        fStoryNewButtonTime = CH.StoryExclamationIconActiveTime;
        SetNewButtonActive(GameNewButtonUIType.STORY, isStoryPossible());
    }

    // 펫 애니메이션 바꾸기
	public void PetAnimation(int FairyType, FairyAnimationType eType)
	{
		switch(eType)
		{
			case FairyAnimationType.Attack: 
				// Only Attack plays on one fairy (0 is the attacker, anything else the healer).
				// Every other state plays on both fairies and loops.
				if(FairyType == 0)		
					Util.instance.PlaySpineAnimation(GM.AttackerFairyAnimation, "attack", false);
				else	
                        Util.instance.PlaySpineAnimation(GM.HealerFairyAnimation, "attack", false);
				break;
			case FairyAnimationType.Wait: 
				Util.instance.PlaySpineAnimation(GM.AttackerFairyAnimation, "waiting", true);
				Util.instance.PlaySpineAnimation(GM.HealerFairyAnimation, "waiting", true);
				break;
			case FairyAnimationType.Running: 
				Util.instance.PlaySpineAnimation(GM.AttackerFairyAnimation, "running", true);
				Util.instance.PlaySpineAnimation(GM.HealerFairyAnimation, "running", true);
				break;
			case FairyAnimationType.Dead: 
				Util.instance.PlaySpineAnimation(GM.AttackerFairyAnimation, "dead", true);
				Util.instance.PlaySpineAnimation(GM.HealerFairyAnimation, "dead", true);
				break;
		}
	}

	// 월드보스 정보 얻기
	public MonsterStat GetNowWorldBossInfo()
	{
		// The wave is reduced to a position from 0 to 999 within its 1000-wave block.
		int NowIndex = (m_nNowWave - 1) % 1000;
		MonsterStat vBackupData = new MonsterStat();
		for (int i = 0; i < vWaveData.Count; ++i)
		{
			// The target is the row that ends the current block of ten. Wave 23 gives 22 + 10 - 2
			// = 30, and wave 31 gives 30 + 10 - 0 = 40.
			if (vWaveData[i].nWave == NowIndex + 10 - (NowIndex % 10))
			{
				WaveData vWaveData_Backup = new WaveData();
				vWaveData_Backup = vWaveData[i];
                if (vWaveData_Backup.eStrongType != MonsterStrongType.Not)
				{
					// Monster stats are stored in blocks of 170 per total level. The first
					// matching row with a strong type returns the stat at that offset. If no row
					// matches, an empty MonsterStat is returned.
					return vMonsterStat [(m_nTotalLevel - 1) * 170 + vWaveData_Backup.nMonsterIndex];
                }
			}
		}
		return vBackupData;
	}

	// 구간, 금일 첫 리워드
	public bool HudleReward()
	{
		// Each call opens at most one popup, for the first reached section reward that is not
		// complete, and marks it complete. Call it again to show the next one. This method does
		// not save.
		for (int i = 0; i < vHudleRewardData.Count; ++i)
		{	
			// 아직 완료하지 않은 구간리워드 이면서, 마지막 달성 구간이 현재 도달한 구간보다 높거나 같으면서
			if (!vHudleRewardData[i].bCompleteFlag && m_nLastPlayWave >= vHudleRewardData[i].nWaveIndex)
			{
				GameObject Data = PopupManager.instance.CreatePopup(PopupType.HudleRewardPopup, PopupAddType.Overlap);
				Data.GetComponent<HudleRewardPopup>().RewardSetting(vHudleRewardData[i].RewardInfo);
				vHudleRewardData[i].bCompleteFlag = true;
				return true;
			}
		}
		return false;
	}

	public bool GetFairyPackageBuyPossible()
	{
		// The first package can only be bought while both second fairies (index 1) are still
		// unowned. The second package checks index 5 in the same way.
		if (vAttackerFairyInfo[1].ePurchaseState != FairyState.Purchase ||
			vHealerFairyInfo[1].ePurchaseState != FairyState.Purchase)
		{
			return false;
		}
		return true;
	}
	public bool GetFairyPackage2BuyPossible()
	{
        if (vAttackerFairyInfo[5].ePurchaseState != FairyState.Purchase ||
            vHealerFairyInfo[5].ePurchaseState != FairyState.Purchase)
		{
			return false;
		}
		return true;
	}
	
	public int GetPackageProduct(int nLevel)
	{
		for (int i = 0; i < vPackageProductData.Count; ++i)
		{
			// Packages 4 and 6 are skipped once their fairy packages can no longer be bought.
			if ((i == 4 && !GetFairyPackageBuyPossible()) || (i == 6 && !GetFairyPackage2BuyPossible()))
				continue;
			// This returns the first package that has not been bought and whose condition level is
			// at least nLevel, or -1 if there is none.
			if (!vPackageProductData[i].bPackageBuyFlag && nLevel <= vPackageProductData[i].nPackageConditionLevel)
			{
				return i;
			}
		}
		return -1;
	}

	public bool GetPackagePopupActivePossible()
	{
        // Zero means no popup has been shown yet. After that, a popup is allowed again once
        // TotalPlayTime is 3600 or more past the stored value.
        if(PackagePopupActiveTimeCycle == 0)
		{
			return true;
		}
        if (TotalPlayTime - PackagePopupActiveTimeCycle >= 3600.0f)
		{
			return true;	
		}
		return false;
	}
	public int GetLastWaveTotalGold()
	{
		int returnValue = 0;
		for (int i = 0; i < vWaveData.Count; ++i)
		{
			// Waves above 1000 map back onto the 1000 rows: wave 1001 matches the row for wave 1.
			// Gold is summed over all matching rows and truncated to an int per row.
			if (vWaveData[i].nWave - 1 == (m_nLastPlayWave - 1) % 1000)
			{
				WaveData vBackupData = new WaveData();
				vBackupData = vWaveData[i];
				returnValue += (int)(vMonsterStat[vBackupData.nMonsterIndex].nGoldMax * vMonsterStat[vBackupData.nMonsterIndex].GoldRevisionValue);
			}
		}
		return returnValue;
	}

	// 광고 시간 설정
	public void setAdLimitTime(int index)
	{
		// The stored time only moves forward to now, and only when it is already in the past. An
		// index out of range is ignored.
		if (AdLimitTimeDate.Length > index && AdLimitTimeDate[index] < System.DateTime.Now)
		{
			AdLimitTimeDate[index] = System.DateTime.Now;
		}
	}

	// 광고 시간 정보 얻어오기
	public DateTime getAdLimitTime(int index)
	{
		if (AdLimitTimeDate.Length > index)
		{
			return AdLimitTimeDate[index];
		}
		// For an index out of range, the current time is returned.
		return DateTime.Now;
	}

	// 광고 보기 가능여부
	public bool getAdViewPossibleFlag()
	{
		// The current buff type is used as the index. Viewing is allowed once more than 5 minutes
		// have passed since the stored time.
		if ((DateTime.Now - AdLimitTimeDate[(int)m_eNowBuffType]).TotalMinutes > 5.0)
		{
			return true;
		}
		return false;
	}

	public double getAdWaitMinTime()
	{
		// The result is the number of seconds left in the 300-second wait, and it goes below zero
		// once viewing is allowed. A stored time 2 minutes ago gives 300 - 120 = 180.
		return 300.0 -
			(DateTime.Now - AdLimitTimeDate[(int)m_eNowBuffType]).TotalSeconds;
	}

	// 광고 보기 가능여부
	public bool getAdViewPossibleFlag(int index)
	{
		// This is the same 5-minute check, but for an index the caller gives.
		if ((DateTime.Now - AdLimitTimeDate[index]).TotalMinutes > 5.0)
		{
			return true;
		}
		return false;
	}

	public double getAdWaitMinTime(int index)
	{
		return 300.0 -
			(DateTime.Now - AdLimitTimeDate[index]).TotalSeconds;
	}

	// 보너스 미사일 생성
	public void CreateBonusMissile(Vector3 StartPosition, Vector3 EndPosition)
	{
		GameObject Bullet = null;
		Bullet = Instantiate(ResourceManager.GetInstance().BonusObject, new Vector3(0.0f, 0.0f, 0.0f), transform.rotation) as GameObject;
		Bullet.transform.parent = GM.CharacterParent.transform;
		Bullet.transform.localScale = new Vector3(0.18f, 0.18f);
		Bullet.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);
		// The missile starts at StartPosition with z set to 0 and is aimed at the monster returned
		// by GetNearMonsterObject.
		Bullet.GetComponent<BonusMissile>().ShootMissile(GetNearMonsterObject());
	}

	// 가장 오른쪽에 서있는 몬스터 가져오기
	public Vector3 GetNearMonsterPosition()
	{
		// This picks the monster with the smallest local x below 3000. If there is none, the
		// starting position (3000, 0, 0) is returned.
		Vector3 NearPos = new Vector3(3000.0f, 0.0f, 0.0f);
		for (int i = 0; i < MonsterManager.Count ; ++i)
		{
			if (NearPos.x > MonsterManager[i].Monstertransform.localPosition.x) NearPos = MonsterManager[i].Monstertransform.localPosition;
		}
		return NearPos;
	}

	// 가장 오른쪽에 서있는 몬스터 가져오기
	public MonsterObject GetNearMonsterObject()
	{
		Vector3 NearPos = new Vector3(3000.0f, 0.0f, 0.0f);
		// This uses the same smallest-x rule, and returns null if no monster is below 3000.
		MonsterObject returnValue = null;
		for (int i = 0; i < MonsterManager.Count ; ++i)
		{
			if (NearPos.x >  MonsterManager[i].Monstertransform.localPosition.x) 
			{
				NearPos = MonsterManager[i].Monstertransform.localPosition;
				returnValue = MonsterManager[i];
			}
		}
		return returnValue;
	}

	// 쿠폰 해시 데이터 무결성 체크
	public string getCouponDataHashData()
	{
		// The result is a 32-character lowercase hex MD5 of the save file in temporaryCachePath.
		// If the file does not exist, an empty string is returned.
		if (Util.instance.ExistsFileData("SaveData2.Data"))
		{

			using (var md5 = MD5.Create())
			{
				using (var stream = File.OpenRead(Application.temporaryCachePath + "/" + "SaveData2.Data"))
				{
					return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty).ToLower();
				}
			}
		}
		return string.Empty;
	}

	// 쿠폰 사용
	public bool useCoupon (string couponText)
	{
		if (!isUsedCoupon(couponText))
		{
			// Keys are added in order from 0 up, which lets isUsedCoupon read them by index. A new
			// code is saved right away. A repeated code returns false and changes nothing.
			vCouponUseData.Add(vCouponUseData.Count, couponText);
			SaveDataFile();
			return true;
		}
		return false;
	}

	// 쿠폰 사용여부
	public bool isUsedCoupon (string couponText)
	{
		for (int i = 0; i < vCouponUseData.Count; ++i)
		{
			if (vCouponUseData[i].Equals(couponText))
			{
				return true;
			}
		}
		return false;
	}

	// passwordBytes を渡して暗号する
	public byte[] AES_Encrypt(byte[] bytesToBeEncrypted, byte[] passwordBytes)
	{
		byte[] encryptedBytes = null;

		using (MemoryStream ms = new MemoryStream())
		{
			using (RijndaelManaged AES = new RijndaelManaged())
			{
				AES.KeySize = 256;
				AES.BlockSize = 128;

				// The key and the IV come from the same PBKDF2 generator (1000 iterations with
				// saltBytes). The first 32 bytes become the key and the next 16 the IV.
				var key = new Rfc2898DeriveBytes(passwordBytes, saltBytes, 1000);
				AES.Key = key.GetBytes(AES.KeySize / 8);
				AES.IV = key.GetBytes(AES.BlockSize / 8);

				AES.Mode = CipherMode.CBC;

				using (var cs = new CryptoStream(ms, AES.CreateEncryptor(), CryptoStreamMode.Write))
				{
					cs.Write(bytesToBeEncrypted, 0, bytesToBeEncrypted.Length);
					// Closing the CryptoStream writes the final padded block, so the MemoryStream
					// is complete before ToArray reads it.
					cs.Close();
				}
				encryptedBytes = ms.ToArray();
			}
		}

		return encryptedBytes;
	}
}
