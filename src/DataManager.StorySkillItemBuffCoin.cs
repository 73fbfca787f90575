/*
 * Keeps the DataManager state for story missions, hero skills, drop items, timed store buffs,
 * equipment materials and the coin and item objects spawned in a level. Monster kills feed both a
 * per-monster kill count and the current story entry's mission counter, and completed story
 * entries add up to a gold bonus. Skill rows are rebuilt from the vHeroSkillUpgradeInfo table by
 * SetSkillInitialize, which SkillUpgrade calls after each level change. Each active store buff
 * runs its own BuffItemActive coroutine, which counts down fTime and then turns the effect off.
 * Spawned coins and items are kept in m_vCoinObjectList and m_vItemObjectList so they can later be
 * collected or destroyed together.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public partial class DataManager : MonoBehaviour
{
    #region 서버용 클래스
    /// <summary>
    /// Counts a kill for one monster and advances the current story entry's mission if that monster
    /// is one of its wanted targets.
    /// </summary>
    public void AddMonsterKill(int index)
    {
        // Rebases the global monster index into the list for the current total level, 170 monsters
        // per level: at m_nTotalLevel 2, index 175 becomes 5.
        int monsterIndex = index - (m_nTotalLevel-1) * 170;
        m_vMonsterDeathCountData[monsterIndex]++;
      

        // Ten waves per story entry: waves 1–10 map to entry 0 and wave 11 to entry 1. A wave
        // past the story list counts for no story.
        int nStoryIndex = (int)((m_nNowWave - 1) / 10.0f);
        // The nStoryIndex bound is part of the loop condition, so the loop body never runs when
        // the wave is past the end of the story list.
        for (int i = 0; nStoryIndex < m_vStoryData.Count && i < m_vStoryData[nStoryIndex].nWantedIndex.Length; i++)
        {
            if (m_vStoryData[nStoryIndex].nWantedIndex[i] == monsterIndex)
            {
                // Kills after the wanted count is reached add nothing and leave the story button
                // alone.
                if (m_vStoryData[nStoryIndex].nWantedNowCount < m_vStoryData[nStoryIndex].nWantedMaxCount)
                {
                    m_vStoryData[nStoryIndex].nWantedNowCount++;
                    // The STORY new button follows isStoryPossible, and its blink timer restarts
                    // only when a story can be taken.
                    bool result = isStoryPossible();
                    SetNewButtonActive(DefineEnum.GameNewButtonUIType.STORY, result);
                    fStoryNewButtonTime = 0.0f;
                    if (result)
                    {
                        StartCoroutine(StoryNewButtonTimeProcess());
                    }

                    FairyTipTimeReset(DefineEnum.FairyTipType.Story);
                }
            }
        }
    }

    /// <summary>
    /// An index past the end of the story list returns 0.
    /// </summary>
    public int GetStoryMissionCount(int index)
    {
        if (index < m_vStoryData.Count)
        {
            return m_vStoryData[index].nWantedNowCount;
        }

        return 0;
    }

    /// <summary>
    /// Rounds up, so any progress shows at least 1%: 3 of 7 kills is 42.86, shown as 43.
    /// </summary>
    public int GetStoryMissionPercent(int waveIndex)
    {
        if (waveIndex < m_vStoryData.Count)
        {
            return Mathf.CeilToInt(((float)m_vStoryData[waveIndex].nWantedNowCount / (float)m_vStoryData[waveIndex].nWantedMaxCount) * 100.0f);
        }

        return 0;
    }

    /// <summary>
    /// Fills and completes every story entry before the current wave's entry. At wave 25 the index
    /// is 2, so entries 0 and 1 are completed. Indices past the list are skipped.
    /// </summary>
    public void CouponStoryComplete()
    {
        int nStoryIndex = (int)((m_nNowWave - 1) / 10.0f);
        for (int i = 0; i < nStoryIndex; i++)
        {
            if (m_vStoryData.Count > i)
            {
                m_vStoryData[i].nWantedNowCount = m_vStoryData[i].nWantedMaxCount;
                m_vStoryData[i].bCompleteFlag = true;
                // Recomputes the bonus from all flags, so calling it once per entry gives the same
                // result as calling it once at the end.
                SetStoryGoldBonus();
            }
        }
    }

    /// <summary>
    /// Out-of-range indices return 0 kills.
    /// </summary>
    public int GetMonsterKill(int index)
    {
        if (index < m_vMonsterDeathCountData.Count)
        {
            return m_vMonsterDeathCountData[index];
        }

        return 0;
    }

    /// <summary>
    /// Kill counts for every monster on every level, added together.
    /// </summary>
    public int GetAllMonsterKillCount()
    {
        int nSum = 0;
        for (int i = 0; i < m_vMonsterDeathCountData.Count; i++)
        {
            nSum += m_vMonsterDeathCountData[i];
        }
        return nSum;
    }

    /// <summary>
    /// Adds the current holdings, which UseItem lowers, so this is the number of items held now and
    /// not a lifetime total.
    /// </summary>
    public int GetAllItemGetCount()
    {
        int nSum = 0;
        for (int i = 0; i < m_vHeroItemData.Count; i++)
        {
            nSum += m_vHeroItemData[i].nItemCount;
        }
        return nSum;
    }

    /// <summary>
    /// Marks one entry complete, recomputes the gold bonus from every completed entry and saves at
    /// once.
    /// </summary>
    public void CompeleteStory(int index)
    {
        m_vStoryData[index].bCompleteFlag = true;

        SetStoryGoldBonus();

        SaveDataFile();
    }

    /// <summary>
    /// Stores the bonus as a fraction built from percent values: completed entries with nBonusGold
    /// 10 and 5 give 0.15.
    /// </summary>
    public void SetStoryGoldBonus()
    {
        m_fStoryGoldBonus = 0;

        for (int i = 0; i < m_vStoryData.Count; i++)
        {
            if (m_vStoryData[i].bCompleteFlag)
            {
                m_fStoryGoldBonus += m_vStoryData[i].nBonusGold * 0.01f;
            }
        }
    }

    /// <summary>
    /// Converts the stored fraction back to a percent, so 0.15 is returned as 15.
    /// </summary>
    public float StoryGoldBonus()
    {
        return m_fStoryGoldBonus * 100.0f;
    }

    /// <summary>
    /// Runs only on waves where (m_nNowWave - 1) is a multiple of StoryGap. It returns a zero-based
    /// scenario index, the fixed value 11, or -1 when no scene is due. Each scene it returns has
    /// its play flag set first, so it is returned only once.
    /// </summary>
    public int GetShowStoryFlag()
    {
        if ((m_nNowWave - 1) % CommonHeader.GetInstance().StoryGap == 0)
        {
            // Integer division on the wave itself: with StoryGap 10, wave 21 passes the check
            // above and gives waveIndex 2.
            int waveIndex = m_nNowWave / CommonHeader.GetInstance().StoryGap;

            if (waveIndex > 100)
            {
                return -1;
            }

            // Starts at 1 because each step also reads the entry before it.
            for (int i = 1; i < m_vStoryData.Count; i++)
            {

                // An entry with nIndex 100 is checked on every qualifying wave, whatever the
                // waveIndex. If the entry before it has not played, 11 is returned.
                if (m_vStoryData[i].nIndex == 100)
                {
                    if (m_vStoryData[i].nScenarioIndex != 0 && !m_vStoryData[i - 1].bStoryScenePlayFlag)
                    {
                        m_vStoryData[i - 1].bStoryScenePlayFlag = true;
                        return 11;
                    }
                }

                if (m_vStoryData[i].nIndex == waveIndex)
                {
                    // A scene still unplayed on the previous entry comes first. The value returned
                    // is this entry's scenario index, while the flag set is the previous entry's.
                    if (m_vStoryData[i].nScenarioIndex != 0 && !m_vStoryData[i - 1].bStoryScenePlayFlag)
                    {
                        m_vStoryData[i - 1].bStoryScenePlayFlag = true;
                        return m_vStoryData[i].nScenarioIndex - 1;
                    }
                    else if (m_vStoryData[i].nScenarioIndex != 0 && !m_vStoryData[i].bStoryScenePlayFlag)
                    {
                        m_vStoryData[i].bStoryScenePlayFlag = true;
                        return m_vStoryData[i].nScenarioIndex - 1;
                    }
                }
            }
        }
        return -1;
    }
    #endregion

    #region 게임용 클래스.
    /// <summary>
    /// While a TELEPORT result is pending, repeated calls are ignored, because the last line sets
    /// that result.
    /// </summary>
    public void GoGameWave(int index)
    {
        if (m_eGameResultType == DefineEnum.GameResultType.TELEPORT)
        {
            return;
        }

        // Forces any running game state except WAIT to END, so the current wave stops before the
        // jump.
        if (m_eGameState != DefineEnum.GameState.WAIT)
        {
            m_eGameState = DefineEnum.GameState.END;
        }

        GM.HealButtonSprite.spriteName = "ui_skill_19";
        GM.HealButton.normalSprite = "ui_skill_19";

        GM.AttackButtonSprite.spriteName = "ui_skill_19";
        GM.AttackButton.normalSprite = "ui_skill_19";

        // Total level is the wave in blocks of 1000 rounded up: wave 1000 is level 1 and wave 1001
        // is level 2.
        m_nNowWave = index;
        m_nTotalLevel = Mathf.CeilToInt((float)m_nNowWave / 1000.0f);
        m_eGameResultType = DefineEnum.GameResultType.TELEPORT;
    }
    #endregion

    #region 스킬 관련.
    /// <summary>
    /// Rebuilds each skill row from the upgrade table row for its next level (current level + 1).
    /// The list position is cast to SkillType, so m_vHeroSkillData and vHeroSkillInfo must follow
    /// the enum order.
    /// </summary>
    public void SetSkillInitialize()
    {
        for (int i = 0; i < m_vHeroSkillData.Count; i++)
        {
            DefineStruct.HeroSkillUpgradeInfo sInfo = GetSkillUpgradeInfoToLevel(i, m_vHeroSkillData[i].nSkillLevel + 1);

            // *스킬 설명 문구 중 %가 들어가는 녀석들은 0.01과 곱해지는데 어트리뷰트에서는 int형인 2로 밖에 할당이 안되기 때문에 예외처리
            switch ((DefineEnum.SkillType)i)
            {
                case DefineEnum.SkillType.AreaOfEffectAttack:
                case DefineEnum.SkillType.GoldUp:
                    {
                        // A table value of 150 becomes an ability of 1.5.
                        m_vHeroSkillData[i].fSkillAbility = sInfo.nSkillAbility * 0.01f;
                    }
                    break;
                case DefineEnum.SkillType.AttackUp:
                case DefineEnum.SkillType.SuperAttack:
                case DefineEnum.SkillType.AttackSpeedUp:
                case DefineEnum.SkillType.HeroDefUp:
                case DefineEnum.SkillType.CriticalUp:
                case DefineEnum.SkillType.CriticalPercentUp:
                case DefineEnum.SkillType.AreaOfEffectFreeze:
                case DefineEnum.SkillType.SwordisAngry:
                    {
                        // These types take the table value as it is. A type in neither group keeps
                        // its previous fSkillAbility.
                        m_vHeroSkillData[i].fSkillAbility = sInfo.nSkillAbility;
                    }
                    break;
            }

            // Cost and cooldown are copied for every skill, whatever its type.
            m_vHeroSkillData[i].nSkillUpCost = sInfo.nSkillUpCost;
            m_vHeroSkillData[i].nSkillCoolTime = sInfo.nSkillCoolTime;

            m_vHeroSkillData[i].nUnlockCount = vHeroSkillInfo[i].nSkillUnlockCondition;
            m_vHeroSkillData[i].nSkillUnlockType = vHeroSkillInfo[i].nSkillUnlockType;

            // The unlock flag is assigned directly, so it can also go back to false if the
            // matching hero stat level is below the condition. Unknown unlock types keep their
            // flag.
            switch ((DefineEnum.HeroSkillUnlockType)m_vHeroSkillData[i].nSkillUnlockType)
            {
                case DefineEnum.HeroSkillUnlockType.Att:
                    {
                        m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroAttLevel;
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.SwordAtt:
                    {
                        m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroSwordLevel;
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.Hp:
                    {
                        m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroHpLevel;
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.Def:
                    {
                        m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroDefLevel;
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.Critical:
                    {
                        m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroCriticalLevel;
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.Recovery:
                    {
                        m_vHeroSkillData[i].bSkillUnlockStateFlag = m_vHeroSkillData[i].nUnlockCount <= m_nHeroRecoveryLevel;
                    }
                    break;
                default:
                    {

                    }
                    break;
            }
        }

    }
    /// <summary>
    /// Searches linearly for the row with this skill and level. With no match it returns the
    /// table's first row, not an empty one, or a default struct if the table is empty.
    /// </summary>
    public DefineStruct.HeroSkillUpgradeInfo GetSkillUpgradeInfoToLevel(int index, int level)
    {
        DefineStruct.HeroSkillUpgradeInfo retStr = vHeroSkillUpgradeInfo.Count > 0 ? vHeroSkillUpgradeInfo[0] : default(DefineStruct.HeroSkillUpgradeInfo);

        for (int i = 0; i < vHeroSkillUpgradeInfo.Count; i++)
        {
            if (vHeroSkillUpgradeInfo[i].nSkillIndex == index)
            {
                if (vHeroSkillUpgradeInfo[i].nSkillLevel == level)
                {
                    return vHeroSkillUpgradeInfo[i];
                }
            }
        }

        return retStr;
    }

    /// <summary>
    /// Returns the raw table ability without the 0.01 scaling used in SetSkillInitialize. Returns
    /// -1 when no row matches or the type is not listed.
    /// </summary>
    public float GetSkillAbilityNow(int Type, int SkillLevel)
    {
        float retValue = -1;
        for (int i = 0; i < vHeroSkillUpgradeInfo.Count; i++)
        {
            if (vHeroSkillUpgradeInfo[i].nSkillIndex == Type)
            {
                if (vHeroSkillUpgradeInfo[i].nSkillLevel == SkillLevel)
                {
                    switch ((DefineEnum.SkillType)Type)
                    {
                        case DefineEnum.SkillType.AttackUp:
                        case DefineEnum.SkillType.SuperAttack:
                        case DefineEnum.SkillType.AttackSpeedUp:
                        case DefineEnum.SkillType.HeroDefUp:
                        case DefineEnum.SkillType.CriticalUp:
                        case DefineEnum.SkillType.CriticalPercentUp:
                        case DefineEnum.SkillType.AreaOfEffectAttack:
                        case DefineEnum.SkillType.AreaOfEffectFreeze:
                        case DefineEnum.SkillType.SwordisAngry:
                        case DefineEnum.SkillType.GoldUp:
                            {
                                return vHeroSkillUpgradeInfo[i].nSkillAbility;
                            }
                    }
                }
            }
        }

        return retValue;
    }

    /// <summary>
    /// Succeeds only when a table row exists for (index, level), but it always raises the stored
    /// level by one, whatever level is passed.
    /// </summary>
    public bool SkillUpgrade(int index, int level)
    {
        for (int i = 0; i < vHeroSkillUpgradeInfo.Count; i++)
        {
            if (vHeroSkillUpgradeInfo[i].nSkillIndex == index)
            {
                if (vHeroSkillUpgradeInfo[i].nSkillLevel == level)
                {
                    m_vHeroSkillData[index].nSkillLevel++;

                    // *스킬 설정
                    SetSkillInitialize();

                    // Achievement progress is counted before the max check, so the final upgrade
                    // is counted too.
                    instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.SkillUpgrade);

                    // Returns false when the new level is the last allowed one: with
                    // SkillUpgradeMax 10, going from 8 to 9 gives 9 + 1 == 10. A missing row also
                    // returns false, so false means either capped or not upgraded.
                    if (SkillUpgradeMax[index] == m_vHeroSkillData[index].nSkillLevel + 1)
                    {
                        return false;
                    }

                    else
                    {
                        FairyTipTimeReset(DefineEnum.FairyTipType.SkillLevelUp);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Only turns flags from false to true, so the refresh callback fires once for each skill at
    /// the moment it becomes unlocked. Unlike SetSkillInitialize, it never clears a flag.
    /// </summary>
    public void CheckSkillUnlock()
    {
        
        for (int i = 0; i < m_vHeroSkillData.Count; i++)
        {
            switch ((DefineEnum.HeroSkillUnlockType)m_vHeroSkillData[i].nSkillUnlockType)
            {
                case DefineEnum.HeroSkillUnlockType.Att:
                    {
                        if (m_vHeroSkillData[i].nUnlockCount <= m_nHeroAttLevel && !m_vHeroSkillData[i].bSkillUnlockStateFlag)
                        {
                            setSkillUpCheckCommonMethod(i);
                        }
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.SwordAtt:
                    {
                        if (m_vHeroSkillData[i].nUnlockCount <= m_nHeroSwordLevel && !m_vHeroSkillData[i].bSkillUnlockStateFlag)
                        {
                            setSkillUpCheckCommonMethod(i);
                        }
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.Hp:
                    {
                        if (m_vHeroSkillData[i].nUnlockCount <= m_nHeroHpLevel && !m_vHeroSkillData[i].bSkillUnlockStateFlag)
                        {
                            setSkillUpCheckCommonMethod(i);
                        }
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.Def:
                    {
                        if (m_vHeroSkillData[i].nUnlockCount <= m_nHeroDefLevel && !m_vHeroSkillData[i].bSkillUnlockStateFlag)
                        {
                            setSkillUpCheckCommonMethod(i);
                        }
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.Critical:
                    {
                        if (m_vHeroSkillData[i].nUnlockCount <= m_nHeroCriticalLevel && !m_vHeroSkillData[i].bSkillUnlockStateFlag)
                        {
                            setSkillUpCheckCommonMethod(i);
                        }
                    }
                    break;
                case DefineEnum.HeroSkillUnlockType.Recovery:
                    {
                        if (m_vHeroSkillData[i].nUnlockCount <= m_nHeroRecoveryLevel && !m_vHeroSkillData[i].bSkillUnlockStateFlag)
                        {
                            setSkillUpCheckCommonMethod(i);
                        }
                    }
                    break;
                default:
                    {
                        // 넣을 조건이 없을 시에
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets the unlock flag before the callback so the refreshed buttons see the new state.
    /// </summary>
    void setSkillUpCheckCommonMethod(int index)
    {
        m_vHeroSkillData[index].bSkillUnlockStateFlag = true;

        if (SkillButtonRefreshCallback != null)
        {
            SkillButtonRefreshCallback();
        }
    }

    /// <summary>
    /// Uses the same cap as SkillUpgrade: with max 10, level 8 can still upgrade (9 &lt; 10), and
    /// level 9 cannot.
    /// </summary>
    public bool isSkillUpgradePossible()
    {
        for (int i = 0; i < m_vHeroSkillData.Count; i++)
        {
            if (m_vHeroSkillData[i].bSkillUnlockStateFlag && 
                m_vHeroSkillData[i].nSkillUpCost <= m_nGold &&
                (m_vHeroSkillData[i].nSkillLevel + 1 < SkillUpgradeMax[i]))
            {
                return true;
            }
        }

        return false;
    }
    #endregion

    #region 드랍아이템 관련
    /// <summary>
    /// Out-of-range indices return a default struct instead of throwing.
    /// </summary>
    public DefineStruct.DropItemInfo GetDropItemInfo(int index)
    {
        if (vDropItemInfo.Count <= index)
        {
            return new DefineStruct.DropItemInfo();
        }

        return vDropItemInfo[index];
    }

    /// <summary>
    /// The monster's stat row supplies the drop item index and amount. The index is bounds-checked
    /// against vDropItemInfo and then used in m_vHeroItemData, so both lists share indices.
    /// </summary>
    public int GetDropItem(int index)
    {
        if (vDropItemInfo.Count > vMonsterStat[index].nDropItemIndex)
        {
            UpAddAchievementCount(DefineEnum.AchievementConditionType.GetItem);
            m_vHeroItemData[vMonsterStat[index].nDropItemIndex].nItemCount += vMonsterStat[index].nDropItemCount;
            // Refreshes the equipment list and its new-button badge, then saves, so each pickup is
            // written to the save file.
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
            instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, instance.isEquipUpgradePossible());
            SaveDataFile();
            return vMonsterStat[index].nDropItemCount;
        }

        return 0;
    }

    /// <summary>
    /// Same path as GetDropItem, but the caller gives the item index and amount directly.
    /// </summary>
    public void AddDropItem(int index, int count)
    {
        if (vDropItemInfo.Count > index)
        {
            UpAddAchievementCount(DefineEnum.AchievementConditionType.GetItem);
            m_vHeroItemData[index].nItemCount += count;
            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
            instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, instance.isEquipUpgradePossible());
            SaveDataFile();
        }
    }

    /// <summary>
    /// Returns -1 for an unknown index, so a material count compared against it in the equipment
    /// checks is not reached.
    /// </summary>
    public int GetDroptItemCount(int index)
    {
        if (m_vHeroItemData.Count > index)
        {
            return m_vHeroItemData[index].nItemCount;
        }

        return -1;
    }

    /// <summary>
    /// Subtracts without checking the count, then refreshes the equipment UI and saves.
    /// </summary>
    public void UseItem(int nIndex, int nCount)
    {
        m_vHeroItemData[nIndex].nItemCount -= nCount;
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
        instance.SetNewButtonActive(DefineEnum.GameNewButtonUIType.EQUIPMENT, instance.isEquipUpgradePossible());
        SaveDataFile();
    }
    #endregion

    public void WaveButtonHide()
    {
        if (WaveButtonCallback != null)
        {
            WaveButtonCallback();
        }
    }

    /// <summary>
    /// The callback fires once and is then cleared, so a listener must register again before the
    /// next super attack.
    /// </summary>
    public void SuperSkillAttack()
    {
        if (SuperAttackSkillCallback != null)
        {
            SuperAttackSkillCallback();
        }

        SuperAttackSkillCallback = null;
    }

    /// <summary>
    /// Adds time to a store buff. With adFlag, each ad after the first adds one extra AddBuffTime,
    /// because the per-buff counter stops at 1. With time 600 and AddBuffTime 300, the first ad
    /// adds 600 and later ads add 900. BuffItemActive resets the counter to 0 when the buff ends.
    /// </summary>
    public void UseBuffItem(DefineEnum.StoreBuffType eType, int time, bool adFlag = false)
    {
        if (adFlag)
        {
            m_vStoreBuffData[(int)eType].fTime += time + (m_vStoreBuffAddData[(int)eType] * CommonHeader.GetInstance().AddBuffTime[(int)eType]);

            if (m_vStoreBuffAddData[(int)eType] < 1)
            {
                m_vStoreBuffAddData[(int)eType]++;
            }
        }
        else
        {
            m_vStoreBuffData[(int)eType].fTime += time;
        }


        // A buff that is not running turns its effect on and starts its countdown coroutine. A
        // running buff keeps its current coroutine, which reads the longer fTime.
        if (!m_vStoreBuffData[(int)eType].bUseFlag)
        {
            m_vStoreBuffData[(int)eType].bUseFlag = true;
            switch (eType)
            {
                case DefineEnum.StoreBuffType.AutoSkill:
                    {
                        AutoSkillCheckFlag = true;
                    }
                    break;
                case DefineEnum.StoreBuffType.AutoSword:
                    {
                        GM.AutoAttackBuff(true);
                    }
                    break;
                case DefineEnum.StoreBuffType.AutoHeal:
                    {
                        GM.AutoHealBuff(true);
                    }
                    break;
                case DefineEnum.StoreBuffType.GameSpeed:
                    {
                        GM.AccSpeedBuff(true);
                    }
                    break;
                default:
                    {

                    }
                    break;
            }

            StartCoroutine(BuffItemActive((int)eType));
        }
        else
        {
            // Clearing this flag lets the extend-time popup appear again when the extended time
            // next drops below 30 seconds.
            m_vStoreBuffActiveFlag[(int)eType] = false;
        }
    }

    // 광고보고 시간증가
    public void UseBuffItem()
    {
        m_vStoreBuffData[(int)m_eNowBuffType].fTime += CommonHeader.GetInstance().AdBuffTime + (m_vStoreBuffAddData[(int)m_eNowBuffType] * CommonHeader.GetInstance().AddBuffTime[(int)m_eNowBuffType]);
        
        if(m_vStoreBuffAddData[(int)m_eNowBuffType] < 1)
        {
            m_vStoreBuffAddData[(int)m_eNowBuffType]++;
        }

        if (!m_vStoreBuffData[(int)m_eNowBuffType].bUseFlag)
        {
            m_vStoreBuffData[(int)m_eNowBuffType].bUseFlag = true;
            switch (m_eNowBuffType)
            {
                case DefineEnum.StoreBuffType.AutoSkill:
                    {
                        AutoSkillCheckFlag = true;
                    }
                    break;
                case DefineEnum.StoreBuffType.AutoSword:
                    {
                        GM.AutoAttackBuff(true);
                    }
                    break;
                case DefineEnum.StoreBuffType.AutoHeal:
                    {
                        GM.AutoHealBuff(true);
                    }
                    break;
                case DefineEnum.StoreBuffType.GameSpeed:
                    {
                        GM.AccSpeedBuff(true);
                    }
                    break;
                default:
                    {

                    }
                    break;
            }

            StartCoroutine(BuffItemActive((int)m_eNowBuffType));
        }
        else
        {
            m_vStoreBuffActiveFlag[(int)m_eNowBuffType] = false;
        }
    }

    /// <summary>
    /// Lowers fTime by each frame's deltaTime and shows it as h:m:s or m:s on the buff button until
    /// it reaches zero.
    /// </summary>
    IEnumerator BuffItemActive(int index)
    {
        while (m_vStoreBuffData[index].fTime > 0)
        {
            m_vStoreBuffData[index].fTime -= Time.deltaTime;

            System.TimeSpan time = System.TimeSpan.FromSeconds(m_vStoreBuffData[index].fTime);
            // If the label is gone, the coroutine exits without the reset below, so bUseFlag and
            // the effect stay on.
            if (GM.BuffButtonTimeLabel[index] == null)
            {
                yield break;
            }
            if (time.Hours != 0)
            {
                GM.BuffButtonTimeLabel[index].text = string.Format(CommonHeader.GetInstance().HourTimeFormat, time.Hours, time.Minutes, time.Seconds);
            }
            else
            {
                GM.BuffButtonTimeLabel[index].text = string.Format(CommonHeader.GetInstance().TimeFormat, time.Minutes, time.Seconds);
            }

            // KR only: the extend popup shows once below 30 seconds while m_bHideFlag is set. Each
            // popup takes the next pair of UI depths, so later popups draw above earlier ones.
            if (m_eCountryCode == DefineEnum.HDCountryCode.KR)
            {
                if (m_vStoreBuffData[index].fTime < 30 && !m_vStoreBuffActiveFlag[index] && m_bHideFlag)
                {
                    m_vStoreBuffActiveFlag[index] = true;
                    GM.BuffAddPopup[index].SetActive(true);
                    GM.BuffAddPopup[index].GetComponent<UISprite>().depth = BuffPopupDepth;
                    GM.BuffAddPopupLabel[index].depth = BuffPopupDepth + 1;
                    BuffPopupDepth += 2;
                    // Minutes offered by the next ad, using integer division: an AdBuffTime of 600
                    // plus one 300 bonus is 900 seconds, shown as 15.
                    int AddTime = (CH.AdBuffTime + (m_vStoreBuffAddData[index] * CH.AddBuffTime[index])) / 60;
                    GM.BuffAddPopupLabel[index].text = string.Format(buffStringFormat, AddTime);
                }

                // Hides the popup again below 25 seconds, so it is visible for about five seconds
                // of countdown.
                if (m_vStoreBuffData[index].fTime < 25)
                {
                    GM.BuffAddPopup[index].SetActive(false);
                }
            }
            yield return null;
        }

        // On expiry, resets the flags, the time, the label and the ad counter, then turns off the
        // effect for this buff type.
        GM.BuffAddPopup[index].SetActive(false);
        m_vStoreBuffActiveFlag[index] = false;
        m_vStoreBuffData[index].bUseFlag = false;
        m_vStoreBuffData[index].fTime = 0;
        GM.BuffButtonTimeLabel[index].text = "OFF";
        m_vStoreBuffAddData[index] = 0;

        switch ((DefineEnum.StoreBuffType)index)
        {
            case DefineEnum.StoreBuffType.AutoSkill:
                {
                    AutoSkillCheckFlag = false;
                }
                break;
            case DefineEnum.StoreBuffType.AutoSword:
                {
                    GM.AutoAttackBuff(false);
                }
                break;
            case DefineEnum.StoreBuffType.AutoHeal:
                {
                    GM.AutoHealBuff(false);
                }
                break;
            case DefineEnum.StoreBuffType.GameSpeed:
                {
                    GM.AccSpeedBuff(false);
                }
                break;
            default:
                {

                }
                break;
        }
    }

    /// <summary>
    /// Restarts the effect and countdown for every buff already marked in use, such as one restored
    /// from saved data. Call it only when no countdown is running, because a second coroutine on
    /// the same index would subtract deltaTime twice per frame.
    /// </summary>
    public void BuffItemActiveInitialize()
    {
        for (int i = 0; i < m_vStoreBuffData.Length; i++)
        {
            if (m_vStoreBuffData[i].bUseFlag)
            {
                switch ((DefineEnum.StoreBuffType)i)
                {
                    case DefineEnum.StoreBuffType.AutoSkill:
                        {
                            AutoSkillCheckFlag = true;
                        }
                        break;
                    case DefineEnum.StoreBuffType.AutoSword:
                        {
                            GM.AutoAttackBuff(true);
                        }
                        break;
                    case DefineEnum.StoreBuffType.AutoHeal:
                        {
                            GM.AutoHealBuff(true);
                        }
                        break;
                    case DefineEnum.StoreBuffType.GameSpeed:
                        {
                            GM.AccSpeedBuff(true);
                        }
                        break;
                    default:
                        {

                        }
                        break;
                }

                StartCoroutine(BuffItemActive(i));
            }
        }
    }

    // 장비관련
    public void EquipmentAutoUpgrade()
    {
        for (int i = 0; i < (int)DefineEnum.EquipmentType.MAX; i++)
        {
            int nNeedCount = GetEquipToIndex(i).nMaterialNeedCount;
            if (GetDroptItemCount(i) >= nNeedCount)
            {
                UseItem(i, nNeedCount);
                UpgradeEquip((DefineEnum.EquipmentType)i);
                UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyEquipment);
                ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.EquipmentAll);
                GameHeroDataInit(true);
            }
        }
    }

    /// <summary>
    /// True as soon as any single equipment type has enough materials.
    /// </summary>
    public bool isEquipUpgradePossible()
    {
        for (int i = 0; i < (int)DefineEnum.EquipmentType.MAX; i++)
        {
            if (GetDroptItemCount(i) >= GetEquipToIndex(i).nMaterialNeedCount)
            {
                return true;
            }
        }

        return false;
    }

    // 코인드랍

    public void CreateItem(Vector3 StartPosition, int Monsterindex, int ItemIndex, int GroundIndex)
    {
        GameObject Item = null;
        switch (ItemIndex)
        {
            case 0:
                Item = Instantiate(ResourceManager.GetInstance().GameItem1Object, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
                break;
            case 1:
                Item = Instantiate(ResourceManager.GetInstance().GameItem2Object, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
                break;
            case 2:
                Item = Instantiate(ResourceManager.GetInstance().GameItem3Object, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
                break;
            case 3:
                Item = Instantiate(ResourceManager.GetInstance().GameItem4Object, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
                break;
        }

        ItemObject iObject = Item.GetComponent<ItemObject>();
        iObject.Init(ItemIndex, Monsterindex);
        Item.transform.parent = CoinParent;            // 생성한 아이템을 부모 자식의 관계로 연결해줍니다.
        Item.transform.localScale = new Vector3(0.13f, 0.13f); // 생성된 아이템의 스케일을 조절합니다.
        Item.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);		// 생성된 아이템의 위치를 조절합니다.

        // GroundIndex is 1-based: the item ignores every ground collider except
        // GroundCollider2D[GroundIndex - 1], so it lands on that ground only.
        for (int i = 0; i < GM.GroundCollider2D.Length; i++)
        {
            if (i + 1 != GroundIndex)
            {
                Physics2D.IgnoreCollision(Item.GetComponent<Collider2D>(), GM.GroundCollider2D[i]);
            }
        }
        
        // Tracked so ItemAllDelete and ItemFastGetAll can reach it later.
        m_vItemObjectList.Add(iObject);
    }

    #region 코인생성
    /// <summary>
    /// Same spawning as CreateCoin below, but the coins are initialised as TreasureBox pickups.
    /// </summary>
    public void TreasureCreateCoin(Vector3 StartPosition, int Gold, int GroundIndex, bool isBonusFlag = false)
    {
        int NeedCoinCount = 0;
        if (!isBonusFlag)
        {
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.gold_big, false, 0.2f, 1);
        }
        else
        {
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.gold_small, false, 0.2f, 1);
        }

        // Uses at most five coins unless the integer check misses the cap: 120 gold gives
        // ceil(2.4) = 3 coins, 1000 gives 5, 251 to 299 gives 6, and 0 gives none.
        NeedCoinCount = (Gold / 50) > 5 ? 5 : Mathf.CeilToInt((Gold / 50.0f));

        for (int i = 0; i < NeedCoinCount; i++)
        {
            GameObject Coin = null;

            if (isBonusFlag)
            {
                Coin = Instantiate(ResourceManager.GetInstance().GameBonusCoinObject, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
            }
            else
            {
                Coin = Instantiate(ResourceManager.GetInstance().GameCoinObject, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
            }

            CoinObject cObject = Coin.GetComponent<CoinObject>();
            cObject.Init(DefineEnum.CoinGetType.TreasureBox);
            // Splits the gold evenly as a float, so 120 gold over 3 coins is 40 each and the coins
            // add up to the whole amount.
            cObject.m_fGold = (float)Gold / (float)NeedCoinCount;
            Coin.transform.parent = CoinParent;            // 생성한 코인을 부모 자식의 관계로 연결해줍니다.
            Coin.transform.localScale = new Vector3(0.18f, 0.18f); // 생성된 코인의 스케일을 조절합니다.
            Coin.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);		// 생성된 코인의 위치를 조절합니다.

            for (int j = 0; j < GM.GroundCollider2D.Length; j++)
            {
                if (j + 1 != GroundIndex)
                {
                    Physics2D.IgnoreCollision(Coin.GetComponent<Collider2D>(), GM.GroundCollider2D[j]);
                }
            }
            
            m_vCoinObjectList.Add(cObject);
        }
    }


    /// <summary>
    /// Spawns world coins for a gold drop. The big sound plays for normal gold and the small one
    /// for bonus gold, and each coin is registered in m_vCoinObjectList.
    /// </summary>
    public void CreateCoin(Vector3 StartPosition, int Gold, int GroundIndex, bool isBonusFlag = false)
    {
        int NeedCoinCount = 0;
        if (!isBonusFlag)
        {
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.gold_big, false, 0.2f, 1);
        }
        else
        {
            HDSound.SoundManager.instance.PlaySound(HDSound.eSound.gold_small, false, 0.2f, 1);
        }

        NeedCoinCount = (Gold / 50) > 5 ? 5 : Mathf.CeilToInt((Gold / 50.0f));

        for (int i = 0; i < NeedCoinCount; i++)
        {
            GameObject Coin = null;

            if (isBonusFlag)
            {
                Coin = Instantiate(ResourceManager.GetInstance().GameBonusCoinObject, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
            }
            else
            {
                Coin = Instantiate(ResourceManager.GetInstance().GameCoinObject, new Vector3(0, 0, 0), this.transform.rotation) as GameObject;
            }

            CoinObject cObject = Coin.GetComponent<CoinObject>();
            cObject.Init(DefineEnum.CoinGetType.None);
            cObject.m_fGold = (float)Gold / (float)NeedCoinCount;
            Coin.transform.parent = CoinParent;            // 생성한 코인을 부모 자식의 관계로 연결해줍니다.
            Coin.transform.localScale = new Vector3(0.18f, 0.18f); // 생성된 코인의 스케일을 조절합니다.
            Coin.transform.localPosition = new Vector3(StartPosition.x, StartPosition.y, 0);		// 생성된 코인의 위치를 조절합니다.

            for (int j = 0; j < GM.GroundCollider2D.Length; j++)
            {
                if (j + 1 != GroundIndex)
                {
                    Physics2D.IgnoreCollision(Coin.GetComponent<Collider2D>(), GM.GroundCollider2D[j]);
                }
            }
            
            m_vCoinObjectList.Add(cObject);
        }
    }

    /// <summary>
    /// Destroys every tracked coin and empties the list so later calls do not touch destroyed
    /// objects.
    /// </summary>
    public void CoinAllDelete()
    {
        for (int i = 0; i < m_vCoinObjectList.Count; i++)
        {
            Destroy(m_vCoinObjectList[i].gameObject);
        }
        
        m_vCoinObjectList.Clear();
    }

    public void CoinFastGetAll(float time = 2.0f)
    {
        StartCoroutine(CoinFastGetAllCo(time));
    }

    /// <summary>
    /// After the delay, each tracked coin is collected quickly. The list is not cleared here.
    /// </summary>
    IEnumerator CoinFastGetAllCo(float time)
    {
        yield return new WaitForSeconds(time);

        for (int i = 0; i < m_vCoinObjectList.Count; i++)
        {
            m_vCoinObjectList[i].FastGetCoin();
        }
    }

    /// <summary>
    /// Same cleanup as CoinAllDelete, for the tracked item objects.
    /// </summary>
    public void ItemAllDelete()
    {
        for (int i = 0; i < m_vItemObjectList.Count; i++)
        {
            Destroy(m_vItemObjectList[i].gameObject);
        }

        m_vItemObjectList.Clear();
    }

    public void ItemFastGetAll(float time = 2.0f)
    {
        StartCoroutine(ItemFastGetAllCo(time));
    }

    /// <summary>
    /// After the delay, each tracked item is collected quickly, leaving the list as it is.
    /// </summary>
    IEnumerator ItemFastGetAllCo(float time)
    {
        yield return new WaitForSeconds(time);

        for (int i = 0; i < m_vItemObjectList.Count; i++)
        {
            m_vItemObjectList[i].FastGetItem();
        }
    }

    /// <summary>
    /// Achievement gold is spawned over time under parentObject with a 0.1 second gap, while magic
    /// stones use 0.08 seconds and pass true as the fourth argument.
    /// </summary>
    public void AchievementCreateCoin(int Gold, GameObject parentObject)
    {
        StartCoroutine(TimeGapCreateCoin(0.1f, Gold, parentObject, false, DefineEnum.CoinGetType.Achievement));
    }

    public void AchievementCreateMagicStone(int stone, GameObject parentObject)
    {
        StartCoroutine(TimeGapCreateCoin(0.08f, stone, parentObject, true, DefineEnum.CoinGetType.Achievement));
    }

    /// <summary>
    /// Overload that spawns coins over time under a UI parent for any CoinGetType, with a 0.08
    /// second gap.
    /// </summary>
    public void CreateCoin(int Gold, GameObject parentObject, DefineEnum.CoinGetType type)
    {
        StartCoroutine(TimeGapCreateCoin(0.08f, Gold, parentObject, false, type));
    }

    /// <summary>
    /// Same gap as the overload above, but it goes through the play-reward spawning coroutine.
    /// </summary>
    public void PlayRewardCrateCoin(int Gold, GameObject parentObject, DefineEnum.CoinGetType type)
    {
        StartCoroutine(PlayRewardTimeGapCreateCoin(0.08f, Gold, parentObject, false, type));
    }

    #endregion
}
