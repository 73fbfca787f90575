/*
 * Runs three groups of game logic that share DataManager state: collecting and advancing
 * achievements, resolving damage between the hero and monsters, and computing hero stat values and
 * upgrade costs. Achievement rewards are collected through GetCompleteAchievement, which calls
 * GetAchievementReward until isCompleteAchievement finds no more ready entries; each reward
 * advances its entry through SetNextAchievement, and gold is paid once at the end. Combat code
 * finds monsters in MonsterManager by UnitCreateNumber, usually taking the target from the front
 * of MonsterAttackList, and always uses HeroManager[0] as the hero. Stat formulas give each stat's
 * base value at level 1 and add a fixed step per level; the auto-upgrade loop buys the cheapest
 * next level until the gold held covers none.
 */
using UnityEngine;
using System;
public partial class DataManager : MonoBehaviour {	

	/// <summary>
	/// Pays out one ready achievement and advances it. Magic stones are granted here, either as
	/// flying objects or directly. Gold is only returned, so that GetCompleteAchievement can add up
	/// several rewards and pay them together.
	/// </summary>
	public int GetAchievementReward(GameObject parentObject, bool objectFlyFlag = true)
	{
		int nAddGoldCount = 0;

		DefineEnum.AchievementConditionType type = DefineEnum.AchievementConditionType.MonsterKill;
		// Uses the same test as isCompleteAchievement: not completed, and the current count has
		// reached the maximum. Types are checked in enum order 0 to 15, so the lowest ready type
		// is paid first.
		for(int i = 0; i < 16; i++)
		{
			if(!m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag 
			   && GetAchievementNowCount((DefineEnum.AchievementConditionType)i) >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax)
			{
				type = (DefineEnum.AchievementConditionType)i;
				break;
			}
		}

		// Only MAGICSTONE rewards are paid inside this method. Every other reward type is treated
		// as gold and left for the caller to pay.
		if(m_vAchievementData[type].eRewardType == DefineEnum.AchievementRewardType.MAGICSTONE)
		{
			if(objectFlyFlag)
			{
				AchievementCreateMagicStone(m_vAchievementData[type].nRewardCount, parentObject);
			}
			else
			{
				AddMagicStone(m_vAchievementData[type].nRewardCount, false);
			}
		}
		else
		{
			nAddGoldCount = m_vAchievementData[type].nRewardCount;
		}
		
		//같은 외적으로 다음 레벨의 업적을 만든다.
		SetNextAchievement(type);

		FairyTipTimeReset(DefineEnum.FairyTipType.Achievement);

		// Runs after SetNextAchievement, so the badge shows whether any reward is still waiting
		// once this one has advanced.
		SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());

		return nAddGoldCount;
	}

	/// <summary>
	/// Collects every ready achievement in one call. The gold from all of them is paid out as one
	/// amount, as flying coins or straight into the store total.
	/// </summary>
	public void GetCompleteAchievement(GameObject parentObject, bool objectFlyFlag = true)
	{
		int nGoldCount = 0;
		// Ends because each reward either replaces its entry with the next order or sets
		// bCompleteFlag. If the next order's maximum is already reached, the same type is paid
		// again in a later pass.
		while(isCompleteAchievement())
		{
			nGoldCount += GetAchievementReward(parentObject, objectFlyFlag);
		}

		// 골드 나와야 하는 타이밍에 같이 계산해서 나가도록
		if(nGoldCount != 0)
		{
			if(objectFlyFlag)
			{
				AchievementCreateCoin( nGoldCount, parentObject );
			}
			else
			{
				StoreAndAchievAddGold(nGoldCount);
			}
		}

		// Saves even when no reward was collected.
		SaveDataFile();
	}

	/// <summary>
	/// Spends gold on skill levels, always buying the cheapest affordable unlocked skill first,
	/// until isSkillUpgradePossible reports false.
	/// </summary>
	public void SkillAutoUpgrade()
	{
		long nPriceMin = 0;//구입 최저 가격.
		int nBuyIndex = 0;
		while( isSkillUpgradePossible() )
		{
			// A value of 0 means no skill has been chosen yet in this pass. For that reason a
			// skill whose cost is 0 never counts as the cheapest.
			nPriceMin = 0;
			//구입할스킬 찾기.
			for(int i=0;i<m_vHeroSkillData.Count;++i)
			{
				if( m_vHeroSkillData[i].bSkillUnlockStateFlag && m_vHeroSkillData[i].nSkillUpCost <= m_nGold )
				{//구입 가능 스킬이다.
					// Uses a strict comparison, so when two skills cost the same, the one with the
					// lower index wins.
					if( nPriceMin == 0 || nPriceMin > m_vHeroSkillData[i].nSkillUpCost )
					{//제일 저렴한거 찾기.
						nPriceMin = m_vHeroSkillData[i].nSkillUpCost;
						nBuyIndex = i;
					}
				}
			}

			//스킬 구입.
			if( nPriceMin != 0 )
			{
				// Gold is taken before the level is raised, and the new level is always the
				// current level plus one. The list cells are refreshed so they show the new unlock
				// state.
				UseGold(m_vHeroSkillData[nBuyIndex].nSkillUpCost);
				SkillUpgrade(m_vHeroSkillData[nBuyIndex].nIndex, m_vHeroSkillData[nBuyIndex].nSkillLevel+1);
				ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);
			}
		}
	}

	//업적 관련 함수들

	//달성 조건을 모두 달성할 때 나열되게 구성 하였기 때문에 배열의 하나씩 컴플리트를 확인시켜야 한다.
	bool isCompleteAchievement()
	{
		// The 16 condition types are hard-coded here and in GetAchievementReward. The two loops
		// must cover the same range, or rewards could be reported as ready but never paid.
		for(int i = 0; i < 16; i++)
		{
			if(!m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag && GetAchievementNowCount((DefineEnum.AchievementConditionType)i) >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Looks for the table entry with the same nIndex and the next nOrder. If one exists, it
	/// replaces the current entry; if none exists, the current entry is marked complete and stops
	/// qualifying.
	/// </summary>
	public void SetNextAchievement(DefineEnum.AchievementConditionType cType)
	{
		for(int i = 0; i < vAchievementInfo.Count; i++)
		{
			if(vAchievementInfo[i].nIndex == m_vAchievementData[cType].nIndex && vAchievementInfo[i].nOrder == m_vAchievementData[cType].nOrder + 1)
			{
				// Advancing an entry counts toward the AchievementClear condition. That can make
				// the AchievementClear achievement itself ready during the same
				// GetCompleteAchievement loop.
				m_vAchievementData[cType] = vAchievementInfo[i];
				//업적 계산해서 하도록 처리
				UpAddAchievementCount(DefineEnum.AchievementConditionType.AchievementClear);

				if(AchievementTitleCallback != null)
					AchievementTitleCallback();

				return;
			}
		}

		m_vAchievementData[cType].bCompleteFlag = true;//다음 데이터가 없으면 컴플리트
	}

	public bool GetIsPossibleAchievementReward()
	{
		for(int i = 0; i < m_vAchievementData.Count; i++)
		{
			// Reads the stored nRewardConditionCount field, not GetAchievementNowCount. It loops
			// over m_vAchievementData.Count instead of 16, and relies on the keys running from 0
			// to Count-1.
			if(m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCount >= m_vAchievementData[(DefineEnum.AchievementConditionType)i].nRewardConditionCountMax && !m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Rebinds each unfinished entry to the table row that has the same nIndex and nOrder. The
	/// stored progress therefore points at the matching table data for its current step.
	/// </summary>
	public void AchievementInitialize()
	{
		for(int i = 0; i < m_vAchievementData.Count; i++)
		{
			for(int j = 0; j < vAchievementInfo.Count; j++)
			{
				// Completed entries are left untouched, keeping the entry they had when they
				// finished.
				if(!m_vAchievementData[(DefineEnum.AchievementConditionType)i].bCompleteFlag)
				{
					if(vAchievementInfo[j].nIndex == m_vAchievementData[(DefineEnum.AchievementConditionType)i].nIndex && vAchievementInfo[j].nOrder == m_vAchievementData[(DefineEnum.AchievementConditionType)i].nOrder)
					{
						m_vAchievementData[(DefineEnum.AchievementConditionType)i] = vAchievementInfo[j];
					}
				}
			}
		}
	}

	public string GetAchievementTitleString()
	{
		int curItem = 0;
		for(int i = 0; i < vAchievementTitleInfo.Count; i++)
		{
			// curItem is the entry after the last threshold reached. With thresholds 0, 10, 20 and
			// a count of 12, curItem becomes 2 and the title at index 1 is returned.
			if(m_nAchievementCompleteCount >= vAchievementTitleInfo[i].nNeedAchievementCount)
			{
				curItem = i + 1;
			}
		}

		// If the count is below even the first threshold, the first title is returned instead of
		// reading index -1.
		if(curItem == 0)
		{
			return vAchievementTitleInfo[curItem].strText;
		}
		//이전 칭호
		return vAchievementTitleInfo[curItem - 1].strText;
	}
	public DefineStruct.AchievementTitleInfo GetAchievementTitle()
	{
		int curItem = 0;
		// This returns the entry after the last threshold reached, the next title to aim for. With
		// thresholds 0, 10, 20 and a count of 12, it returns index 2; past the last threshold, the
		// last entry.
		for(int i = 0; i < vAchievementTitleInfo.Count; i++)
		{
			if(m_nAchievementCompleteCount >= vAchievementTitleInfo[i].nNeedAchievementCount)
			{
				curItem = i;
				curItem++;
			}
		}

		return vAchievementTitleInfo[Mathf.Min(curItem, vAchievementTitleInfo.Count - 1)];
	}


	//	몬스터 관련 함수
	/// <summary>
	/// 몬스터 판정 체크해 주는 함수.
	/// </summary>
	public bool GetAttackPossibleMonster()
	{
		// Returns true as soon as any monster is in ATTACK or ATTACKING state, or has isTrigger
		// set.
		for(int i=0;i<MonsterManager.Count;++i)
		{
			if( MonsterManager[i].Stat.CharacterState == DefineEnum.CharacterState.ATTACK || MonsterManager[i].Stat.CharacterState == DefineEnum.CharacterState.ATTACKING || MonsterManager[i].isTrigger) 
			{
				return true;
			}
		}

		return false;
	}
	//한마리만 때리는 함수
	//OneShotFlag 원샷 몹
	public void AttackOneMonster(float attackDamage, bool isCritical = false, bool OneShotFlag = false)
	{
		// Only the monster at the front of MonsterAttackList is hit. Every MonsterManager entry
		// with that UnitCreateNumber gets the damage.
		if(MonsterAttackList.Count == 0)
			return;
		
		for(int i = 0; i < MonsterManager.Count; i++)
		{
			if(MonsterManager[i] != null && MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber)
			{
				MonsterManager[i].DamageMonster(attackDamage, isCritical, OneShotFlag);
			}
		}
	}


	//다음 몬스터 원샷 처리 확인하는 함수
	public bool AttackOnePunchMonster(float attackDamage)
	{
		if(MonsterAttackList.Count == 0)
			return false;

		for(int i = 0; i < MonsterManager.Count; i++)
		{
			// The test is strictly below zero. With HP 100 and damage 100 the HP left is 0, so
			// this returns false; damage 101 returns true.
			if(MonsterManager[i] != null && MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber && MonsterManager[i].Stat.HP - attackDamage < 0)
			{

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// 몬스터 때리기.
	/// </summary>
	/// <param name="mObject">공격할 몬스터.</param>
	public void AttackMonster(MonsterObject mObject)
	{
		//만약에 스킬 사용 플래그가 올라가있는 상태면.
		float fDamage = m_vHeroSkillData[(int)DefineEnum.SkillType.SwordisAngry].bSkillUseFlag ? 
			HeroManager[0].Stat.SwordEnergyAtt + m_vHeroSkillData[(int)DefineEnum.SkillType.SwordisAngry].fSkillAbility : HeroManager[0].Stat.SwordEnergyAtt;

		bool isCritical = false;
		//요정 혜택
		if(GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.Revival) != 0)
		{
			// Random.Range with int arguments returns 0 to 99. With a chance of 20, the rolls 0 to
			// 19 succeed, which is 20 out of 100.
			if(UnityEngine.Random.Range(0,100) < CH.FairyCriticalAttackChancePercent)
			{
				// FairyCriticalAttackAddPercent is used directly as a multiplier. A value of 2
				// doubles the damage.
				fDamage = fDamage * CH.FairyCriticalAttackAddPercent;
				isCritical = true;
			}
		}

		// Sends the damage through the missile path with BonusMissile left false.
		AttackOneMonsters(fDamage, mObject, isCritical);
	}

	//missile bonus attack
	public void AttackBonusMissileMonster(MonsterObject mObject)
	{
		//만약에 스킬 사용 플래그가 올라가있는 상태면.
		float fDamage = m_vHeroSkillData[(int)DefineEnum.SkillType.SwordisAngry].bSkillUseFlag ? 
			HeroManager[0].Stat.SwordEnergyAtt + m_vHeroSkillData[(int)DefineEnum.SkillType.SwordisAngry].fSkillAbility : HeroManager[0].Stat.SwordEnergyAtt;

		bool isCritical = false;
		//요정 혜택
		if(GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.Revival) != 0)
		{
			if(UnityEngine.Random.Range(0,100) < CH.FairyCriticalAttackChancePercent)
			{
				fDamage = fDamage * CH.FairyCriticalAttackAddPercent;
				isCritical = true;
			}
		}

		// Copies AttackMonster's damage and critical logic, differing only in passing BonusMissile
		// true. A change to one should be mirrored in the other.
		AttackOneMonsters(fDamage, mObject, isCritical, true);
	}

	/// <summary>
	/// 몬스터 한 마리만 데미지 입히는 함수.
	/// </summary>
	/// <param name="attackDamage">몬스테 공격 가능 데미지.</param>
	/// <param name="mObject">공격할 몬스터.</param>
	public void AttackOneMonsters(float attackDamage, MonsterObject mObject, bool isCritical = false, bool BonusMissile = false)
	{
		// A null target does nothing. Otherwise every entry matching the target's UnitCreateNumber
		// takes MissileDamageMonster.
		if(mObject == null)
			return;
		for(int i=0; i < MonsterManager.Count; i++)
		{
			if(MonsterManager[i] != null && MonsterManager[i].UnitCreateNumber == mObject.UnitCreateNumber)
			{
				MonsterManager[i].MissileDamageMonster (attackDamage, isCritical, BonusMissile);
			}
		}
	}
	/// <summary>
	/// 화면 전체 데미지.
	/// </summary>
	public void AttackAllMonsterInScreen()
	{
		// Area damage is the hero's Att scaled by the skill ability. For example, Att 200 with an
		// ability of 1.5 gives 300 to each monster on screen.
		float fAttack = HeroManager[0].Stat.Att * m_vHeroSkillData[(int)DefineEnum.SkillType.AreaOfEffectAttack].fSkillAbility;

		for(int i=0;i<MonsterManager.Count;++i)
		{
			if( MonsterManager[i] != null && Util.instance.isObjectInScreen(MonsterManager[i].gameObject) ) 
			{
				MonsterManager[i].AllAttackDamageMonster( fAttack );
			}
		}
	}
	//스킬 발동 터지면 자동으로 전체 데미지 주는 처리 할 지 확인하는 함수
	public bool isPossibleAllMonsterAttackInScreen()
	{
		// The total count, null entries included, is an upper limit on the on-screen count. When
		// it is below the threshold, the screen scan is skipped.
		if( MonsterManager.Count >= CommonHeader.GetInstance().AutoSkillAllDamageMonsterCount )
		{
			int nInCount = 0;
			for( int i=0; i < MonsterManager.Count;++i )
			{
				if( MonsterManager[i] != null && Util.instance.isObjectInScreen(MonsterManager[i].gameObject) ) 
				{
					nInCount+=1;
				}
			}
			
			// The threshold is inclusive: with a threshold of 5, exactly five visible monsters
			// return true.
			if( nInCount >= CommonHeader.GetInstance().AutoSkillAllDamageMonsterCount )
			{//화면 안에 일정 수치 이상 존재하면.
				return true;
			}
			
			return false;
		}
		return false;
	}
	//화면에 표시되고 있는 몬스터들 스턴 처리
	public void FreezeAllMonsterInScreen()
	{
		// Only non-null monsters that are currently on screen are frozen.
		for(int i=0;i<MonsterManager.Count;++i)
		{
			if( MonsterManager[i] != null && Util.instance.isObjectInScreen(MonsterManager[i].gameObject) ) 
			{
				MonsterManager[i].Freeze();
			}
		}
	}


	/// <summary>
	/// 영웅이 몹에게 입는 공격 데미지.
	/// </summary>
	/// <param name="attackDamage">몬스터에게 입는 데미지.</param>
	public void AttackHeroToMonster(float attackDamage, MonsterObject MObject, bool CriticalFlag = false)
	{
		// While invincible, the hero takes no damage, no effect is shown and the monster's
		// SkillAttack is not triggered.
		if(CommonHeader.GetInstance().HeroInvincibility)
		{//히어로 무적.
			return;
		}

		// The int roll covers 0 to 100, which is 101 values. With Dex 10, the rolls 0 to 9 miss,
		// so 10 of 101 attacks are dodged.
		int MissPercent = UnityEngine.Random.Range(0, 101);

		//몬스터 회피 판정
		if(MissPercent < HeroManager[0].Stat.Dex)
		{//운이 좋게 공격이 빗나갔다.
			EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroMissEffect, HeroManager[0].transform, 0);
			return;
		}


		float fResult = 0;
		//방어도가 몹의 공격보다 작으면.
		float fHeroDef = HeroManager[0].Stat.Def;
		// The defence skill multiplies defence only for this calculation; the stored Def does not
		// change.
		if( m_vHeroSkillData[(int)DefineEnum.SkillType.HeroDefUp].bSkillUseFlag )
		{//방어 스킬 발동중
			fHeroDef *= CommonHeader.GetInstance().SkillHeroDefUp;
		}
		// Damage is the attack minus defence; when defence equals or beats the attack, a flat 10
		// applies. For example, attack 50 against defence 30 deals 20, and against 60 deals 10.
		// Attack 35 against 30 deals only 5, less than the flat amount.
		if( fHeroDef < attackDamage )
		{
			//데미지를 받으며
			fResult = attackDamage - fHeroDef;
		}
		else
		{//방어도가 더 높으면
			fResult = 10;
		}

		//damage settings
		HeroManager[0].Stat.HP -= (long)fResult;

		//노말 맞았을 경우인지 크리티컬 맞았을 경우 인지 확인
		if(!CriticalFlag)
		{
		//damaging text
			EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDamageText, HeroManager[0].transform, (int)fResult);
		}
		else
		{
			// The critical flag changes only which effect is shown. The damage is the same as a
			// normal hit.
			EffectManager.instance.HudEffect(DefineEnum.EffectType.MonsterCriticalEffect, HeroManager[0].transform, (int)fResult);
		}

		//health is below one
		if(HeroManager[0].Stat.HP < 1 && 
		   HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
		{
			// DYING is set and the wave is logged only on the first hit that drops HP below 1. In
			// every other case, including a hero already in DYING or DIE, the monster's
			// SkillAttack runs again.
			HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.DYING;

			//DIE_WAVE
			HDLogger.Instance.Event(LogEventCategory.DEAD, LogEventItem.DEAD_WAVE, m_nNowWave.ToString());
		}
		else
		{
			//몬스터 공격 체크 다시 한 번 더 가능
			MObject.SkillAttack();
		}
	}

	//몬스터가 미사일로 히어로한테 공격
	public void AttackHeroToMonsterMissile(float attackDamage)
	{
		// The missile hit uses the same defence and damage rules but has no dodge roll and no
		// critical effect. It does not log the death and does not call back into the monster.
		if(CommonHeader.GetInstance().HeroInvincibility)
		{//히어로 무적.
			return;
		}
	
		float fResult = 0;
		//방어도가 몹의 공격보다 작으면.
		float fHeroDef = HeroManager[0].Stat.Def;
		if( m_vHeroSkillData[(int)DefineEnum.SkillType.HeroDefUp].bSkillUseFlag )
		{//방어 스킬 발동중
			fHeroDef *= CommonHeader.GetInstance().SkillHeroDefUp;
		}

		if( fHeroDef < attackDamage )
		{
			//데미지를 받으며
			fResult = attackDamage - fHeroDef;
		}
		else
		{//방어도가 더 높으면
			fResult = 10;
		}
		
		//damage settings
		HeroManager[0].Stat.HP -= (long)fResult;
		//damaging text
		EffectManager.instance.HudEffect(DefineEnum.EffectType.HeroDamageText, HeroManager[0].transform, (int)fResult);
		
		//health is below one
		if(HeroManager[0].Stat.HP < 1 && 
		   HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
		{
			HeroManager[0].Stat.CharacterState = DefineEnum.CharacterState.DYING;
		}
	}
	
	/// <summary>
	/// 게임 종료 여부를 판단하는 함수.
	/// </summary>
	/// <returns>게임 클리어 여부.</returns>
	public bool GetGameClearFlag()
	{
		// Uses equality, not greater-or-equal, between the kills counted in this wave and the
		// wave's monster total.
		if( m_nWaveinDieMonsterCount == m_nWaveInMaxMonsterCount )
		{
			return true;
		}

		return false;
	}
	
	public void GameClearCheck()
	{
		//몬스터 죽인 카운트 증가
		m_nWaveinDieMonsterCount++;

		// Because the test is equality, only the kill that makes the two counts meet sets WIN and
		// WINCEREMONY. Any later increments pass over the total and never trigger it again.
		if( GetGameClearFlag() )
		{
			SetGameResult(DefineEnum.GameResultType.WIN);
			m_eGameState = DefineEnum.GameState.WINCEREMONY;//승리 세리모니
		}
	}
	
	/// <summary>
	/// 몬스터 밀엇을 때 전 몬스터 위치값 줄이기.
	/// </summary>
	public void ViewUpMonster()
	{
		// Raises the UI depths of the front target in MonsterAttackList so its gauge and labels
		// draw over those of other monsters.
		if(MonsterAttackList.Count == 0)
			return;

		for(int i = 0; i < MonsterManager.Count; i++)
		{
			if(MonsterManager[i].UnitCreateNumber == MonsterAttackList[0].UnitCreateNumber)
			{
				// The layer order is gauge background 100, then gauge fill 101, then boss sprite
				// and gauge label 102, then attack label 103 on top.
				MonsterManager[i].GaugeForground.depth = 101;
				MonsterManager[i].GaugeBakcground.depth = 100;

				if(MonsterManager[i].BossSpriteObject != null)
					MonsterManager[i].BossSpriteObject.GetComponent<UISprite>().depth = 102;

				MonsterManager[i].GaugeLabel.depth = 102;
				MonsterManager[i].AttackLabel.depth = 103;
			}
		}
	}
	
	//모든 몬스터 정지 처리
	public void MonsterAllStop()
	{
		//모든 몬스터 정지 하고
		for(int i=0;i<MonsterManager.Count;++i)
		{
			MonsterManager[i].MonsterStop();
		}
	}
	
	public void SetGameResult(DefineEnum.GameResultType type)
	{
		m_eGameResultType = type;
	}
	
	/// <summary>
	/// 레벨에 의한 영웅의 스텟을 가져옵니다.
	/// </summary>
	/// <returns>The hero att time to level.</returns>
	/// <param name="type">Type.</param>
	public float GetHeroAttTimeToLevel(DefineEnum.HeroStatType type)
	{
		// Reads the hero base row vHeroStat[0]. Types not listed return 0.
		switch(type)
		{
		case DefineEnum.HeroStatType.AttSpeed:
			return vHeroStat[0].fAttSpeed;
		case DefineEnum.HeroStatType.SwordAtt:
			// Unlike GetHeroStatToLevel, the sword value here does not include the tier bonus.
			return vHeroStat[0].nSwordEnergyAtt + (m_nHeroSwordLevel - 1) * CH.HeroStatSwordAttackAcc;
		case DefineEnum.HeroStatType.AttCoolTime:
			return vHeroStat[0].fCoolTime;
		}
		
		return 0f;
	}
	
	public float GetHeroStatToLevel()
	{
		// Same formula as the CtPower case below, but returned as a float with no cast to long.
		return vHeroStat[0].nCtPower + (m_nHeroCriticalLevel - 1) * CH.HeroStatCriticalPowerAcc;
	}
	public long GetHeroStatToLevel(DefineEnum.HeroStatType type)
	{
		switch(type)
		{
		case DefineEnum.HeroStatType.Att:
			// Level 1 gives the base value, and each level after it adds one step. For example,
			// level 5 gives the base plus 4 steps.
			return vHeroStat[0].nAtt + (m_nHeroAttLevel - 1) * CH.HeroStatAttackAcc;
		case DefineEnum.HeroStatType.SwordAtt:
			float fAttackResultB = vHeroStat[0].nSwordEnergyAtt + (m_nHeroSwordLevel - 1) * CH.HeroStatSwordAttackAcc;
			// The tier count is the level divided by FairyAttackAccDamageCount, with the fraction
			// dropped. At level 25 with a count of 10 it is 2. If the percent is 0.1 and the raw
			// value is 500, the result is ceil(500 + 500 × 0.2) = 600.
			int nBonusTierCount = (int)((float)instance.m_nHeroSwordLevel/(float)CommonHeader.GetInstance().FairyAttackAccDamageCount);
			fAttackResultB = Mathf.CeilToInt(fAttackResultB + (fAttackResultB * (nBonusTierCount*CommonHeader.GetInstance().FairyattackAccDamagePercent)));
			return (long)fAttackResultB;
		case DefineEnum.HeroStatType.Hp:
			return vHeroStat[0].nHp + (m_nHeroHpLevel - 1) * CH.HeroStatHPAcc;
		case DefineEnum.HeroStatType.Def:
			return vHeroStat[0].nDef + (m_nHeroDefLevel - 1) * CH.HeroStatDefAcc;
		case DefineEnum.HeroStatType.CtPower:
			return (long)(vHeroStat[0].nCtPower + (m_nHeroCriticalLevel - 1) * CH.HeroStatCriticalPowerAcc);
		case DefineEnum.HeroStatType.Heal:
			float fHealResultB = vHeroStat[0].nHeal + (m_nHeroRecoveryLevel - 1) * CH.HeroStatHealAcc;
			// Heal uses the same tier rule as sword attack, based on FairyHealAccCount and
			// FairyHealAccPercent.
			int nHealBonusTierCount = (int)((float)instance.m_nHeroRecoveryLevel/(float)CH.FairyHealAccCount);
			fHealResultB = Mathf.CeilToInt(fHealResultB + (fHealResultB * (nHealBonusTierCount*CH.FairyHealAccPercent)));
			return (long)fHealResultB;
		case DefineEnum.HeroStatType.CtPercent:
			// CtPercent and Dex come straight from the base row and do not grow with any level.
			return vHeroStat[0].nCtPercent;
		case DefineEnum.HeroStatType.Dex:
			return vHeroStat[0].nDex;
		}
		
		return 0;
	}	
	
	/// <summary>
	/// 게임오버 or clear시 영웅의 스텟을 가져오는 로직입니다.
	/// </summary>
	/// <returns>The hero stat to upgrade data.</returns>
	/// <param name="type">스텟 타입.</param>
	public float GetHeroStatToUpgradeData(DefineEnum.HeroStatType type)
	{
		
		// Gives each stat's value at the next level: the current level is used where
		// GetHeroStatToLevel uses level minus one, and the tiers are computed from level plus one.
		// CtPercent, Dex and any other type return 0.
		switch(type)
		{
		case DefineEnum.HeroStatType.Att:
			return vHeroStat[0].nAtt + m_nHeroAttLevel * CH.HeroStatAttackAcc;
		case DefineEnum.HeroStatType.SwordAtt:
			float fAttackResult = vHeroStat[0].nSwordEnergyAtt + m_nHeroSwordLevel * CH.HeroStatSwordAttackAcc;
			int nBonusTierCount = (int)((float)(instance.m_nHeroSwordLevel+1)/(float)CommonHeader.GetInstance().FairyAttackAccDamageCount);
			fAttackResult = Mathf.CeilToInt(fAttackResult + (fAttackResult * (nBonusTierCount*CommonHeader.GetInstance().FairyattackAccDamagePercent)));
			return fAttackResult;
		case DefineEnum.HeroStatType.Hp:
			return vHeroStat[0].nHp + m_nHeroHpLevel * CH.HeroStatHPAcc;
		case DefineEnum.HeroStatType.Def:
			return vHeroStat[0].nDef + m_nHeroDefLevel * CH.HeroStatDefAcc;
		case DefineEnum.HeroStatType.CtPower:
			return vHeroStat[0].nCtPower + m_nHeroCriticalLevel * CH.HeroStatCriticalPowerAcc;
		case DefineEnum.HeroStatType.Heal:
			float fHealResult = vHeroStat[0].nHeal + m_nHeroRecoveryLevel * CH.HeroStatHealAcc;
			int nHealBonusTierCount = (int)((float)(instance.m_nHeroRecoveryLevel+1)/(float)CH.FairyHealAccCount);
			fHealResult = Mathf.CeilToInt(fHealResult + (fHealResult * (nHealBonusTierCount*CH.FairyHealAccPercent)));
			return fHealResult;
		}
		
		return 0;
	}
	
	/// <summary>
	/// 영웅의 골드 업그레이드할 값을 가져오는 로직입니다.
	/// </summary>
	/// <returns>The hero stat to upgrade data.</returns>
	/// <param name="type">스텟 타입.</param>
	public int GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType type, int Level = 0)
	{
		// Gives the cost of the upgrade Level steps past the current one. Offset 0 is the next
		// purchase. Each linear stat adds its step per level past the first.
		switch(type)
		{
		case DefineEnum.HeroStatType.Att:		
			return vCharacterUpgradeData[0].nAttValue + (m_nHeroAttLevel-1+Level) * CH.HeroUpgradeAttackAcc;
		case DefineEnum.HeroStatType.SwordAtt:	
			return vCharacterUpgradeData[0].nSwordValue + (m_nHeroSwordLevel-1+Level) * CH.HeroUpgradeSwordAttackAcc;
		case DefineEnum.HeroStatType.Hp:		
			return vCharacterUpgradeData[0].nHpValue + (m_nHeroHpLevel-1+Level) * CH.HeroUpgradeHpAcc;
		case DefineEnum.HeroStatType.Def:		
			return vCharacterUpgradeData[0].nDefValue + (m_nHeroDefLevel-1+Level) * CH.HeroUpgradeDefAcc;
		case DefineEnum.HeroStatType.CtPower:	
			int nLevelC = m_nHeroCriticalLevel-1 + Level;
			// The CtPower cost is a piecewise line that stays continuous across its bands. nLevelC
			// 2 costs 150 and 3 costs 260; 174 costs 19070 and 175 costs 19180. Each band starts
			// exactly one step of the band below it past that band's last value.
			if( ( 675 <= nLevelC)&&(nLevelC <= 1174) )
			{//구간 675~1174
				return 221680 + (nLevelC-675) * 1105;
			}
			else if( ( 175 <= nLevelC)&&(nLevelC <= 674) )
			{//구간 175~674
				return 19180 + (nLevelC-175) * 405;
			}
			else if( nLevelC >= 1175 )
			{//구간 1175~
				return 774180 + (nLevelC-1175) * 2210;
			}
			else if( ( 2 < nLevelC)&&(nLevelC <= 174) )
			{//구간 3~174
				return 150 + (nLevelC-2) * 110;
			}
			else if( ( 1 < nLevelC)&&(nLevelC <= 2) )
			{//구간 2
				return 50 + (nLevelC-1) * 100;
			}

			// Reached when nLevelC is 1 or below, and also at 0 or negative values.
			return vCharacterUpgradeData[0].nCtPowerValue + nLevelC*25;
		case DefineEnum.HeroStatType.Heal:		
			return vCharacterUpgradeData[0].nHealValue + (m_nHeroRecoveryLevel-1+Level) * CH.HeroUpgradeHealAcc;
		}
		
		return 0;
	}
	
	/// <summary>
	/// 캐릭터 스텟 레벨업
	/// </summary>
	/// <param name="type">Type.</param>
	/// <param name="level">Level.</param>
	public void CharacterStatLevelUp(DefineEnum.HeroStatType type, int level)
	{
		// Adds levels without spending gold and without calling CheckSkillUnlock. Each case
		// recalculates the stat on the hero and resets the matching fairy tip.
		switch(type)
		{
		case DefineEnum.HeroStatType.Att:
			m_nHeroAttLevel += level;
			HeroManager[0].Stat.Att = GetHeroStatToLevel(type);
			FairyTipTimeReset(DefineEnum.FairyTipType.AttackLevelUp);
			break;
		case DefineEnum.HeroStatType.SwordAtt:
			m_nHeroSwordLevel += level;
			HeroManager[0].Stat.SwordEnergyAtt = GetHeroStatToLevel(type); 
			FairyTipTimeReset(DefineEnum.FairyTipType.FairyAttackerLevelUp);
			break;
		case DefineEnum.HeroStatType.Hp:
			// The old maximum is read before the level changes. The hero then gains the difference
			// as current HP, unless dying or dead.
			int nCurHP = (int) GetHeroStatToLevel(type);
			m_nHeroHpLevel += level;
			if( HeroManager.ToArray()[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager.ToArray()[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
				HeroManager[0].Stat.HP +=  GetHeroStatToLevel(type) - nCurHP;
			HeroManager[0].Stat.HPMax = GetHeroStatToLevel(type);
			FairyTipTimeReset(DefineEnum.FairyTipType.HpLevelUp);
			break;
		case DefineEnum.HeroStatType.Def:
			m_nHeroDefLevel += level;
			HeroManager[0].Stat.Def = GetHeroStatToLevel(type);
			FairyTipTimeReset(DefineEnum.FairyTipType.DefLevelUp);
			break;
		case DefineEnum.HeroStatType.CtPower:
			m_nHeroCriticalLevel += level;
			// The critical power value is scaled by 0.01, so a value of 150 becomes 1.5.
			HeroManager[0].Stat.Critical = GetHeroStatToLevel(type) * 0.01f;
			FairyTipTimeReset(DefineEnum.FairyTipType.DexLevelUp);
			break;
		case DefineEnum.HeroStatType.Heal:
			m_nHeroRecoveryLevel += level;
			HeroManager[0].Stat.Recovery = GetHeroStatToLevel(type);
			FairyTipTimeReset(DefineEnum.FairyTipType.FairyHealerLevelUp);
			break;
		}
	}
	
	public int CharacterStatLevelUp(DefineEnum.HeroStatType type)
	{
		// Charges the cost for offset 0 before the level is raised, because the cost depends on
		// the current level. Gold is not checked here; callers such as HeroStatAutoUpgrade check
		// it first.
		UseGold(instance.GetHeroStatToUpgradeCostData(type, 0));
		
		switch(type)
		{
		case DefineEnum.HeroStatType.Att:
			m_nHeroAttLevel ++;
			HeroManager[0].Stat.Att = GetHeroStatToLevel(type);
			FairyTipTimeReset(DefineEnum.FairyTipType.AttackLevelUp);
			break;
		case DefineEnum.HeroStatType.SwordAtt:
			m_nHeroSwordLevel ++;
			HeroManager[0].Stat.SwordEnergyAtt = GetHeroStatToLevel(type); 
			FairyTipTimeReset(DefineEnum.FairyTipType.FairyAttackerLevelUp);
			break;
		case DefineEnum.HeroStatType.Hp:
			int nCurHPB = (int)GetHeroStatToLevel(type);
			m_nHeroHpLevel ++;
			if( HeroManager.ToArray()[0].Stat.CharacterState != DefineEnum.CharacterState.DIE && HeroManager.ToArray()[0].Stat.CharacterState != DefineEnum.CharacterState.DYING)
				HeroManager[0].Stat.HP +=  GetHeroStatToLevel(type) - nCurHPB;
			HeroManager[0].Stat.HPMax = GetHeroStatToLevel(type);
			FairyTipTimeReset(DefineEnum.FairyTipType.HpLevelUp);
			break;
		case DefineEnum.HeroStatType.Def:
			m_nHeroDefLevel ++;
			HeroManager[0].Stat.Def = GetHeroStatToLevel(type);
			FairyTipTimeReset(DefineEnum.FairyTipType.DefLevelUp);
			break;
		case DefineEnum.HeroStatType.CtPower:
			m_nHeroCriticalLevel ++;
			HeroManager[0].Stat.Critical = GetHeroStatToLevel(type) * 0.01f;
			FairyTipTimeReset(DefineEnum.FairyTipType.DexLevelUp);
			break;
		case DefineEnum.HeroStatType.Heal:
			m_nHeroRecoveryLevel ++;
			HeroManager[0].Stat.Recovery = GetHeroStatToLevel(type);
			FairyTipTimeReset(DefineEnum.FairyTipType.FairyHealerLevelUp);
			break;
		}
		CheckSkillUnlock();
		// Always returns 0.
		return 0;
	}
	
	// 최대 구매 업그레이드 예상 계산하는 로직
	public int GetHowManyStatUpgradeToGold(DefineEnum.HeroStatType type, int gold)
	{
		int nGold = gold;
		int nReturn = 0;
		// Counts consecutive upgrades that the given gold covers. Each step pays the current
		// offset, then stops as soon as the next offset costs more than what is left. Gold below
		// the first offset's cost returns 0.
		while(nGold - GetHeroStatToUpgradeCostData(type, nReturn) >= 0)
		{
			nGold -= GetHeroStatToUpgradeCostData(type, nReturn);
			nReturn ++;
			// For example, with costs 100, 110 and 120 and 250 gold: paying 100 leaves 150, paying
			// 110 leaves 40, and 120 does not fit, so the result is 2.
			if(nGold - GetHeroStatToUpgradeCostData(type, nReturn) < 0)
			{
				return nReturn;
			}
		}
		
		return nReturn;
	}
	public int GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType type, int level)
	{
		// Returns the total gold for buying the given number of levels of one stat, starting from
		// the next one.
		int nCurLevel = 0;
		switch(type)
		{
		case DefineEnum.HeroStatType.Att:
			nCurLevel = m_nHeroAttLevel-1;
			break;
		case DefineEnum.HeroStatType.SwordAtt:
			nCurLevel = m_nHeroSwordLevel-1;
			break;
		case DefineEnum.HeroStatType.Hp:
			nCurLevel = m_nHeroHpLevel-1;
			break;
		case DefineEnum.HeroStatType.Def:
			nCurLevel = m_nHeroDefLevel-1;
			break;
		case DefineEnum.HeroStatType.CtPower:
			nCurLevel = m_nHeroCriticalLevel-1;
			break;
		case DefineEnum.HeroStatType.Heal:
			nCurLevel = m_nHeroRecoveryLevel-1;
			break;
		}
		
		int nSaveCurLevel = nCurLevel;
		int nSaveGetGold = 0;
		int nToTalLevel = nCurLevel + level;
		
		// The index i - nSaveCurLevel runs over offsets 0 to level-1, so the current level cancels
		// out. For example, with costs 100, 110 and 120, a level of 3 gives 330. A level of 0 or
		// less gives 0.
		for(int i = nCurLevel; i < nToTalLevel; i++)
		{
			nSaveGetGold += GetHeroStatToUpgradeCostData(type, i-nSaveCurLevel);
		}
		return nSaveGetGold;
	}

	public int GetPackageStatUpgradeCost()
	{
		int nPacCost = 0;
		// The package price is 20 levels of each of the six upgradable stats, added together.
		nPacCost += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Att, 20);
		nPacCost += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.SwordAtt, 20);
		nPacCost += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Hp, 20);
		nPacCost += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Def, 20);
		nPacCost += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.CtPower, 20);
		nPacCost += GetHowManyGoldStatUpgrade(DefineEnum.HeroStatType.Heal, 20);
		return nPacCost;
	}	
	
	/// <summary>
	/// 자동 업그레이드.
	/// </summary>
	public bool HeroStatAutoUpgrade()
	{
		bool isUpgrade = false;
		// If any stat is affordable, the cheapest stat is affordable too, so each purchase in this
		// loop is within the gold held.
		while(isUpgradePossible())
		{
			DefineEnum.HeroStatType type = GetUpgradePossibleLowCostStat();
			CharacterStatLevelUp(type);
			UpAddAchievementCount(DefineEnum.AchievementConditionType.CharacterUpgrade);
			isUpgrade = true;
		}

		if(isUpgrade)
		{
			CheckSkillUnlock();
			GameHeroDataInit(true);

			// The loop only ends when isUpgradePossible is false, so this always clears the badge.
			SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, isUpgradePossible());

			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_ATTACK, m_nHeroAttLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_DEFENCE, m_nHeroDefLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HP, m_nHeroHpLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_HEAL, m_nHeroRecoveryLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_BREATH, m_nHeroSwordLevel);
			HDLogger.Instance.Value(LogValues.CHARACTER_UPGRADE_CRITICAL, m_nHeroCriticalLevel);
		}
			

		return isUpgrade;
	}

	/// <summary>
	/// 업그레이드가 가능한지 확인하는 함수
	/// </summary>
	/// <returns><c>true</c>, if upgrade possible was ised, <c>false</c> otherwise.</returns>
	public bool isUpgradePossible()
	{
		// Returns true if the next level of any one of the six stats costs no more than the gold
		// held.
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.SwordAtt, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Hp, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Def, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.CtPower, 0))
		{
			return true;
		}
		if(m_nGold >= GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal, 0))
		{
			return true;
		}
		
		return false;
	}
	/// <summary>
	/// 업그레이드 가능한 팔레트 중 비용이 저렴한 걸 찾는다.
	/// </summary>
	DefineEnum.HeroStatType GetUpgradePossibleLowCostStat()
	{
		//초기화
		int nCost = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att, 0);
		// Starts from Att and uses a strict comparison, so ties go to the stat checked first: Att,
		// SwordAtt, Hp, Def, CtPower, Heal. For example, if Att costs 200 and Hp and Def both cost
		// 150, Hp is chosen. Gold is not checked here.
		DefineEnum.HeroStatType LowUpageType = DefineEnum.HeroStatType.Att;
		int nTempCost = 0;
		for(int i = 0; i < 6; i++)
		{
			switch(i)
			{
			case 0:
				nTempCost = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Att, 0);
				if(nCost > nTempCost)
				{
					LowUpageType = DefineEnum.HeroStatType.Att;
					nCost = nTempCost;
				}
				break;
			case 1: 
				nTempCost = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.SwordAtt, 0);
				if(nCost > nTempCost)
				{
					LowUpageType = DefineEnum.HeroStatType.SwordAtt;
					nCost = nTempCost;
				}
				break;
			case 2:
				nTempCost = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Hp, 0);
				if(nCost > nTempCost)
				{
					LowUpageType = DefineEnum.HeroStatType.Hp;
					nCost = nTempCost;
				}
				break;
			case 3:
				nTempCost = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Def, 0);
				if(nCost > nTempCost)
				{
					LowUpageType = DefineEnum.HeroStatType.Def;
					nCost = nTempCost;
				}				
				break;
			case 4:
				nTempCost = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.CtPower, 0);
				if(nCost > nTempCost)
				{
					LowUpageType = DefineEnum.HeroStatType.CtPower;
					nCost = nTempCost;
				}
				break;
			case 5:
				nTempCost = GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal, 0);
				// Calls the cost method a second time instead of using nTempCost; both return the
				// same value.
				if(nCost > GetHeroStatToUpgradeCostData(DefineEnum.HeroStatType.Heal, 0))
				{
					LowUpageType = DefineEnum.HeroStatType.Heal;	
					nCost = nTempCost;
				}
				break;
			}
		}
		
		return LowUpageType;
	}	
}
