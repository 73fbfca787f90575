/*
 * Extends the monster stat table, builds the hero's stats from level tables and worn gear, and
 * keeps gold, magic stone, equipment and achievement state in step with the UI. Monster entries
 * are added in blocks of 170 as the last played wave passes each thousand. Each new block copies
 * most fields from the first 170 entries and grows attack, HP, drop count and gold from the
 * entries before it. Gold and magic stone changes update the count labels, the list views and the
 * "new" buttons. Equipment levels live in m_vEquipStorage and are read by the stat, prefab and
 * lookup methods. Achievement progress is read from a set of counters; UpAddAchievementCount is
 * where most of those counters are incremented.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 데이터 최종 제어
/// </summary>
public partial class DataManager : MonoBehaviour {

    #region Data Init
    /// <summary>
    /// 다음 레벨 몬스터 스탯 설정
    /// </summary>
    public void NextLevelMonsterStatDataSetting() {
        // Each 1000 waves need one block of 170 monster entries. Example: last played wave 2500
        // gives ceil(2.5) = 3 needed blocks, and 340 stored entries give ceil(2.0) = 2 present
        // blocks.
        int nNowWave = Mathf.CeilToInt(m_nLastPlayWave / 1000f);
        int nStatWave = Mathf.CeilToInt(vMonsterStat.Count / 170f);

        // The table only grows here; when enough blocks exist nothing is added or removed.
        if(nNowWave > nStatWave) {

            // Runs once per missing block, counting nNowWave down until it equals nStatWave. In
            // the example above one block of 170 is appended.
            for(; (nNowWave - nStatWave)!=0; nNowWave--) {
                // Taken once per block, because vMonsterStat.Count grows inside the inner loop.
                // The new entries get indexes nSetIndex to nSetIndex+169.
                int nSetIndex = vMonsterStat.Count;
                // Entries 0 to 169 act as the template for every block, so the list must already
                // hold at least the first block.
                for(int i=0;i<170; i++) {
                    DefineStruct.MonsterStat Save = new DefineStruct.MonsterStat();

                    Save.nIndex = nSetIndex + i;
                    Save.eType = vMonsterStat[i].eType;
                    // MonsterAttCalulate reads the last entries of the list, which are the ones
                    // just appended, so attack compounds from entry to entry across blocks.
                    Save.nAtt = (int)MonsterAttCalulate(i);
                    Save.AttRevisionValue = vMonsterStat[i].AttRevisionValue;
                    Save.HpRevisionValue = vMonsterStat[i].HpRevisionValue;
                    Save.fAttSpeed = vMonsterStat[i].fAttSpeed;
                    Save.fCoolTime = vMonsterStat[i].fCoolTime;
                    // Each new monster's HP is 5% above the entry one slot before it, so it goes
                    // on from the end of the block before. Example: 1000 HP at the last old entry
                    // gives 1050, then 1102, and so on.
                    Save.nHp = (long)(vMonsterStat[nSetIndex+i-1].nHp * 1.05f);
                    
                    Save.nDef = vMonsterStat[i].nDef;
                    Save.nCtp = vMonsterStat[i].nCtp;
                    Save.nCt = vMonsterStat[i].nCt;
                    Save.nDex = vMonsterStat[i].nDex;
                    Save.nMove = vMonsterStat[i].nMove;
                    Save.nMoveAniSpeed = vMonsterStat[i].nMoveAniSpeed;
                    Save.nDropItemIndex = vMonsterStat[i].nDropItemIndex;
                    // Drop count carries on from the entry before and gains one on every index
                    // divisible by 4. Example: index 340 gets one more than 339, then 341 to 343
                    // keep that value.
                    Save.nDropItemCount = vMonsterStat[nSetIndex + i - 1].nDropItemCount + ((nSetIndex + i) % 4 == 0 ? 1 : 0);
                    Save.nDropItemPercent = vMonsterStat[i].nDropItemPercent;
                    // Gold grows linearly with the absolute index rather than compounding. The
                    // minimum starts at 10 and the maximum at 50, each plus index × accumulation
                    // constant × the template's revision value.
                    Save.nGoldMin = (int)(10f + (nSetIndex+i) * CH.MonsterGoldMinAcc * vMonsterStat[i].GoldRevisionValue);
                    Save.nGoldMax = (int)(50f + (nSetIndex + i) * CH.MonsterGoldMaxAcc * vMonsterStat[i].GoldRevisionValue);
                    Save.nShowMin = vMonsterStat[i].nShowMin;
                    Save.nShowMax = vMonsterStat[i].nShowMax;
                    Save.fMonsterScale = vMonsterStat[i].fMonsterScale;
                    Save.strMonsterName = vMonsterStat[i].strMonsterName;
                    Save.strPrefabName = vMonsterStat[i].strPrefabName;
                    Save.strPrefabSkinName = vMonsterStat[i].strPrefabSkinName;
                    Save.strMissilePrefabName = vMonsterStat[i].strMissilePrefabName;
                    Save.strComment = vMonsterStat[i].strComment;
                    Save.strMonsterMent = vMonsterStat[i].strMonsterMent;
                    Save.strHeroMent = vMonsterStat[i].strHeroMent;

                    vMonsterStat.Add(Save);
                }
            }
        }
    }

    /// <summary>
    /// 몬스터 공격력 계산
    /// </summary>
    /// <returns></returns>
    private float MonsterAttCalulate(int index) {
        // The 17-step cycle position of the template index picks the growth rule. Position 0
        // subtracts a multiple of the second-last attack, positions 5 and 10 and positions 15 and
        // 16 use their own multipliers, and all other positions use the common one. Example: index
        // 17 gives 17 % 17 = 0, so the first case is used. The result is a float that the caller
        // truncates to int.
        switch (index % 17) {
            case 0: {
                    // Needs at least two entries in the list, since it reads both Count-1 and
                    // Count-2.
                    return vMonsterStat[vMonsterStat.Count - 1].nAtt - vMonsterStat[vMonsterStat.Count - 2].nAtt * CH.MonsterAttackRepeatValue1;
                }
            case 5:
            case 10: {
                    return vMonsterStat[vMonsterStat.Count - 1].nAtt + vMonsterStat[vMonsterStat.Count - 1].nAtt * CH.MonsterAttackRepeatValue6_11;
                }
            case 15:
            case 16: {
                    return vMonsterStat[vMonsterStat.Count - 1].nAtt + vMonsterStat[vMonsterStat.Count - 1].nAtt * CH.MonsterAttackRepeatValue16_17;
                }
            default: {
                    return vMonsterStat[vMonsterStat.Count - 1].nAtt + vMonsterStat[vMonsterStat.Count - 1].nAtt * CH.MonsterAttackRepeatValueOther;
                }
        }
    }

    /// <summary>
    /// 게임시작 당시 Hero stat 데이터 초기화
    /// </summary>
    public void GameHeroDataInit(bool refresh = false) {
        // Only the hero in slot 0 of HeroManager is updated.
        HeroObject hero = HeroManager[0];
        // Without refresh, the full game-start setup runs, which can also reset HP and the poison
        // flag. With refresh, only derived stats and HPMax are rebuilt and current HP is left as
        // it is.
        if (!refresh) {
            hero.Stat.Att = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
            hero.Stat.SwordEnergyAtt = GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt);
            hero.Stat.CoolTime = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttCoolTime);
            hero.Stat.AttSpeed = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttSpeed);
            // After a win the hero keeps the HP and HPMax carried over from the last play.
            // Otherwise both are reset to the level table value.
            if (m_eGameResultType != DefineEnum.GameResultType.WIN) {
                hero.Stat.HP = GetHeroStatToLevel(DefineEnum.HeroStatType.Hp);
                hero.Stat.HPMax = hero.Stat.HP;
            }
            hero.Stat.Def = GetHeroStatToLevel(DefineEnum.HeroStatType.Def);
            hero.Stat.CriticalPercent = GetHeroStatToLevel(DefineEnum.HeroStatType.CtPercent);
            hero.Stat.Dex = GetHeroStatToLevel(DefineEnum.HeroStatType.Dex);
            hero.Stat.Recovery = GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);

            // Gear abilities are fractions added on top of the base value. Example: base attack
            // 100 with ability 0.15 becomes 115.
            hero.Stat.Att += hero.Stat.Att * GetEquipAbility(0);
            if (m_eGameResultType != DefineEnum.GameResultType.WIN){
                // The long cast truncates the bonus. Example: 1000 HP with 0.25 gives 1250, and
                // HPMax is set equal to it.
                hero.Stat.HP += (long)(hero.Stat.HP * GetEquipAbility(1));
                hero.Stat.HPMax = hero.Stat.HP;
            }
            hero.Stat.Def += hero.Stat.Def * GetEquipAbility(2);
            // Critical combines the no-argument level value with gear ability 3 and scales by
            // 0.01. Example: 5 + 0.2 gives 0.052.
            hero.Stat.Critical = (GetHeroStatToLevel() + GetEquipAbility(3)) * 0.01f;
            // The poison flag is cleared only on the non-refresh path.
            hero.m_bPoisonFlag = false;
        } else {
            hero.Stat.Att = GetHeroStatToLevel(DefineEnum.HeroStatType.Att);
            hero.Stat.SwordEnergyAtt = GetHeroStatToLevel(DefineEnum.HeroStatType.SwordAtt);
            hero.Stat.CoolTime = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttCoolTime);
            hero.Stat.AttSpeed = GetHeroAttTimeToLevel(DefineEnum.HeroStatType.AttSpeed);
            hero.Stat.Def = GetHeroStatToLevel(DefineEnum.HeroStatType.Def);
            hero.Stat.CriticalPercent = GetHeroStatToLevel(DefineEnum.HeroStatType.CtPercent);
            hero.Stat.Dex = GetHeroStatToLevel(DefineEnum.HeroStatType.Dex);
            hero.Stat.Recovery = GetHeroStatToLevel(DefineEnum.HeroStatType.Heal);
            hero.Stat.Att += hero.Stat.Att * GetEquipAbility(0);
            // Only HPMax is recomputed, as base HP × (1 + ability), so a refresh changes the cap
            // without healing or damaging the hero.
            hero.Stat.HPMax = (long)(GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) + GetHeroStatToLevel(DefineEnum.HeroStatType.Hp) * GetEquipAbility(1));
            hero.Stat.Def += hero.Stat.Def * GetEquipAbility(2);
            hero.Stat.Critical = (GetHeroStatToLevel() + GetEquipAbility(3)) * 0.01f;
        }

    }

    /// <summary>
    /// 인게임 내 돈,공격력등의 UI 초기화
    /// </summary>
    public void GameUICountLabelInit() {
        // Label slots 0, 1 and 2 hold gold, magic stone and current wave. The gold and stone
        // methods below write to the same slots.
        CountUILabel[0].text = string.Format(GoldFormat, m_nGold);
        CountUILabel[1].text = string.Format(GoldFormat, m_nMagicStone);
        CountUILabel[2].text = m_nNowWave.ToString();
    }

    /// <summary>
    /// Hides the button first, then shows it with flag only once its wave threshold is met. The
    /// thresholds are 3 for CHARACTER, 5 for SKILL and 15 for EQUIPMENT. Other types, such as
    /// ACHIEVEMENT, have no threshold and take flag directly.
    /// </summary>
    public void SetNewButtonActive(DefineEnum.GameNewButtonUIType type, bool flag) {
        if(NewButtonObject.Length >= (int)type) {
            if(NewButtonObject[(int)type] != null) {
                // Hidden before the threshold checks, so an early return leaves the button off
                // even when flag is true.
                NewButtonObject[(int)type].SetActive(false);
                switch (type) {
                    case DefineEnum.GameNewButtonUIType.CHARACTER: {
                            if (m_nLastPlayWave < 3) {
                                return;
                            }
                            break;
                        }
                    case DefineEnum.GameNewButtonUIType.SKILL: {
                            if (m_nLastPlayWave < 5) {
                                return;
                            }
                            break;
                        }
                    case DefineEnum.GameNewButtonUIType.EQUIPMENT: {
                            if (m_nLastPlayWave < 15) {
                                return;
                            }
                            break;
                        }
                }
                NewButtonObject[(int)type].SetActive(flag);
            }
        }
    }

    /// <summary>
    /// 현재 square에 따른 웨이브 최대 갯수 리턴
    /// </summary>
    /// <returns></returns>
    public int GetWaveMaxMonsterCount() {
        // Returns the entry count of vGameWaveData. DataAllReset clears that list, so this gives 0
        // until it is filled again.
        return vGameWaveData.Count;
    }

    /// <summary>
    /// Calls each local table reader in this fixed order.
    /// </summary>
    public void LocalDataRead() {
        ReadHeroData();
        ReadMonsterData();
        ReadWaveData();
        ReadTipData();
        ReadCharacterUpgradeData();
        ReadEquipmentData();
        ReadHudleData();
        ReadStoryStepData();
        ReadPackageData();
        ReadGPAchievementData();
        ReadAchievementData();
        ReadAchievementTitleData();
        ReadStoryData();
        ReadSkillData();
        ReadSkillUpgradeData();
        ReadDropItemData();
        ReadStoreCash();
        ReadStoreBuff();
        ReadFairyData();
        ReadPlayRewardData();
    }

    #endregion

    #region Manager's Succession Data Reset
    //매니저의 유저 데이터값 다시 초기화
    public void DataAllReset() {
        // Returns the manager's session state to start values. It clears the stat, table and
        // record lists, zeroes currencies and counters, sets hero stat levels back to 1 and drops
        // the UI callbacks.
        NotSaveFlag = false;

        m_nMonsterCreatedIndex = 0;
      
        m_nWaveInMaxMonsterCount = 0;
        m_nWaveinDieMonsterCount = 0;

        m_eGameState = DefineEnum.GameState.NONE;

        //User Data Reset
        m_nTotalLevel = 1;
        // NONE here means the next GameHeroDataInit resets HP, since only WIN keeps it.
        m_eGameResultType = DefineEnum.GameResultType.NONE;

        vGameWaveData.Clear();
        vCharacterUpgradeData.Clear();
        LocalTime = 0;
        TotalPlayTime = 0;
        m_nNowWave = 1;
        m_nLastPlayWave = 1;
        m_nMonsterKillScore = 0;
        m_nMonsterCreatedIndex = 0;
        m_nWaveInMaxMonsterCount = 0;
        m_nWaveinDieMonsterCount = 0;
        m_nWaveInMaxGoldCount = 0;
        m_fWaveStartTime = 0;

        vHeroStat.Clear();
        vMonsterStat.Clear();
        vWaveData.Clear();
        vCharacterUpgradeData.Clear();
        vEquipmentData.Clear();
        vAchievementInfo.Clear();
        vAchievementTitleInfo.Clear();
        vGPAchievementInfo.Clear();
        vStoryInfo.Clear();
        vHeroSkillInfo.Clear();
        vHeroSkillUpgradeInfo.Clear();
        vFairyTipInfo.Clear();
        vDropItemInfo.Clear();
        vStoreCashInfo.Clear();
        vStoreBuffInfo.Clear();
        vHealerFairyInfo.Clear();
        vAttackerFairyInfo.Clear();
        vHudleRewardInfo.Clear();
        vHudleRewardData.Clear();
        vPackageProductInfo.Clear();
        vPackageProductData.Clear();
        m_vPlayRewardData.Clear();
        m_vCoinObjectList.Clear();
        m_vItemObjectList.Clear();
        
        
        m_nGold = 0;
        m_nMagicStone = 0;
        m_nAccMagicStone = 0;
        m_nFreeRevivalCount = 0;

        m_nTotalLevel = 1;

        MonsterAttackNumber = 0;
        MonsterAttackList.Clear();

        m_nHeroAttLevel = 1;
        m_nHeroSwordLevel = 1;
        m_nHeroHpLevel = 1;
        m_nHeroDefLevel = 1;
        m_nHeroCriticalLevel = 1;
        m_nHeroRecoveryLevel = 1;

        // Every equipment type is reset to index 0.
        for (int i = 0; i < (int)DefineEnum.EquipmentType.MAX; i++) {
            // Index 0 is the first item of each type. EquipmentInitialize turns it into "weapon1",
            // "shield1", "armor1" and "helmet1".
            m_vEquipStorage[(DefineEnum.EquipmentType)i] = 0;
        }

        m_vAchievementData.Clear();
        m_vStoryData.Clear();
        m_vMonsterDeathCountData.Clear();
        m_vHeroSkillData.Clear();
        m_vHeroItemData.Clear();
        m_vSwordObjectList.Clear();
        // Also clears the popup manager, so popups from the old session do not survive the reset.
        HDPopup.PopupManager.instance.PopupReset();

        m_nAchievementCompleteCount = 0;

        m_bStoryShowFlag = false;
        m_nAccGold = 0;
        
        // Set to null so the handlers of the previous session are no longer invoked.
        SkillButtonRefreshCallback = null;
        WaveButtonCallback = null;
        SuperAttackSkillCallback = null;
        AchievementTitleCallback = null;

        // Equipment purchase cost goes back to its starting value of 10000.
        m_nBuyEquipCost = 10000;

        m_nDeathAfterLiveCount = 0;
        m_nTouchHealCount = 0;
        m_nDeathCount = 0;
        m_nSkillUseCount = 0;
        m_nCharacterUpgradeCount = 0;
        m_nSkillUpgradeCount = 0;
        m_nMonsterKillCount = 0;
        m_nGetItemCount = 0;
        m_nTreasureBoxGetCount = 0;
        m_nWatchAdCount = 0;
        m_nEquipmentUpgradeCount = 0;

        GameLoseTreasureBoxFlag = false;
        PlayRewardAllCompleteFlag = false;
        bReviewPopupCompleteFlag = false;
        nReviewPopupActiveCount = 0;

        // Uses the active-flag length to index the add-data array too, so that array must be at
        // least as long.
        for(int i=0; i< m_vStoreBuffActiveFlag.Length; i++) {
            m_vStoreBuffAddData[i] = 0;
            m_vStoreBuffActiveFlag[i] = false;
        }
        
        // The shared list manager's contents are cleared along with the manager's own data.
        ListManager.GetInstance().ClearList();
        m_bGamePause = false;
       
        for(int i = 0; i < m_vStoreBuffData.Length; i++) {
            m_vStoreBuffData[i].bUseFlag = false;
            m_vStoreBuffData[i].fTime = 0;
        }
        for(int i=0; i<m_vStoreBuffAddData.Length; i++) {
            m_vStoreBuffAddData[i] = 0;
        }
        for (int i = 0; i < m_vStoreBuffActiveFlag.Length; i++) {
            m_vStoreBuffActiveFlag[i] = false;
        }
        vCouponUseData.Clear();

        m_fFiaryTipOpenTime = 0f;
        m_nFairyTipOrderIndex = 0;
        for(int i=0; i<FairyTipTime.Length; i++) {
            FairyTipTime[i] = 0f;
        }

        PosionUseMagicGold = 0;
        PackagePopupActiveTimeCycle = 0f;
        m_vStoryStepList.Clear();
        BuffPopupDepth = 7;
        // Marked false so the data-file loading is seen as not yet complete after the reset.
        LoadDataFileCompleteFlag = false;

    }
    #endregion

    #region Gold&MagicStone&Equipment

    public void AddGold(int gold) {
        // Bonuses stack in order, each truncated to int. First comes the GoldUp skill, then the
        // story bonus, then doubling when the gold buff is in use. Example: 100 with skill 0.5
        // gives 150, story 0.1 gives 165, and the buff gives 330.
        gold = m_vHeroSkillData[(int)DefineEnum.SkillType.GoldUp].bSkillUseFlag?  gold + (int)(gold * m_vHeroSkillData[(int)DefineEnum.SkillType.GoldUp].fSkillAbility)  : gold;
        int AddGold = gold + (int)(gold * m_fStoryGoldBonus);
        AddGold = m_vStoreBuffData[(int)DefineEnum.StoreBuffPackageType.UseGoldBuff].bUseFlag ? AddGold * 2 : AddGold;
        // Both the balance and the lifetime total grow. The lifetime total m_nAccGold is what the
        // GetTotalGold achievement reads.
        m_nGold += AddGold;
        m_nAccGold += AddGold;
        if (CountUILabel[0] != null) {
            CountUILabel[0].text = string.Format(GoldFormat, m_nGold);
        }
        // Progress is pushed only while that achievement is not yet complete.
        if (!GetAchievementCompleteFlag(DefineEnum.AchievementConditionType.GetTotalGold)) {
            UpAddAchievementCount(DefineEnum.AchievementConditionType.GetTotalGold);
        }


        // Refreshes the list cells that depend on affordable upgrades and re-evaluates the
        // character and skill "new" buttons.
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTabGoldCheck);
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, isUpgradePossible());
        SetNewButtonActive( DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible());
    }
    /// <summary>
    /// Adds the exact amount, with no skill, story or buff bonus, and accepts a long. Everything
    /// after it is the same as in AddGold.
    /// </summary>
    public void StoreAndAchievAddGold(long gold) {
        m_nGold += gold;
        m_nAccGold += gold;
        if (CountUILabel[0] != null) {
            CountUILabel[0].text = string.Format(GoldFormat, m_nGold);
        }
        if (!GetAchievementCompleteFlag(DefineEnum.AchievementConditionType.GetTotalGold)) {
            UpAddAchievementCount(DefineEnum.AchievementConditionType.GetTotalGold);
        }


        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTabGoldCheck);
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, isUpgradePossible());
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible());
    }
    /// <summary>
    /// Subtracts the amount as given, so callers must check the balance before spending. The label,
    /// list cells and "new" buttons are refreshed afterwards.
    /// </summary>
    public void UseGold(long gold) {
        m_nGold -= gold;
        CountUILabel[0].text = string.Format(GoldFormat, m_nGold);

        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTabGoldCheck);
        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.SkillGoldCheck);
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.CHARACTER, isUpgradePossible());
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.SKILL, isSkillUpgradePossible());
    }

    /// <summary>
    /// AchievementFlag adds to BuyMagicStone progress, which reads the lifetime total
    /// m_nAccMagicStone. Achievement rewards pass false, so rewarded stones do not count there.
    /// </summary>
    public void AddMagicStone(int stone, bool AchievementFlag) {
        m_nMagicStone += stone;
        m_nAccMagicStone += stone;
        if (CountUILabel[1] != null) {
            CountUILabel[1].text = string.Format(GoldFormat, m_nMagicStone);
        }
        if (AchievementFlag) {
            UpAddAchievementCount(DefineEnum.AchievementConditionType.BuyMagicStone);
        }
        // Any gain hides PosionButtonX. UseMagicStone shows it again when the balance hits 0.
        GM.PosionButtonX.SetActive(false);
        HDLogger.Instance.Value(LogValues.GEM, m_nMagicStone);

    }
    /// <summary>
    /// Does nothing when the balance is too small, so a failed spend leaves the balance, label and
    /// log untouched.
    /// </summary>
    public void UseMagicStone(int stone) {
        if (m_nMagicStone >= stone) {
            m_nMagicStone -= stone;
            CountUILabel[1].text = string.Format(GoldFormat, m_nMagicStone);
            
            HDLogger.Instance.Value(LogValues.GEM, m_nMagicStone);
            if(m_nMagicStone == 0) {
                GM.PosionButtonX.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 플레이어가 장착한 장비 능력치 리턴
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public float GetEquipAbility(int index) {
        // Scans for the entry whose type matches index and whose type index matches the equipped
        // level. Weapon, Armor and Shield values scale by 0.01 and Helmet by 0.001. Example: 150
        // gives 1.5, or 0.15 for Helmet. The result is 0 when nothing matches or the type is not
        // one of these.
        for (int i = 0; i < vEquipmentData.Count; i++) {
            if (vEquipmentData[i].nType == index) {
                if (vEquipmentData[i].nTypeIndex == m_vEquipStorage[(DefineEnum.EquipmentType)index]) {
                    switch ((DefineEnum.EquipmentType)index) {
                        case DefineEnum.EquipmentType.Weapon:
                        case DefineEnum.EquipmentType.Armor:
                        case DefineEnum.EquipmentType.Shield: {
                                return vEquipmentData[i].nAbilityValue * 0.01f;
                            }
                        case DefineEnum.EquipmentType.Helmet: {
                                return vEquipmentData[i].nAbilityValue * 0.001f;
                            }
                    }

                }
            }
        }
        return 0;
    }

    /// <summary>
    /// index와 같고 플레이어가 가진 장비 원본 값 리턴
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public DefineStruct.EquipmentData GetEquipToIndex(int index) {
        // Returns a default struct when the equipped level has no matching entry.
        DefineStruct.EquipmentData data = new DefineStruct.EquipmentData();
        for (int i = 0; i < vEquipmentData.Count; i++) {
            if (vEquipmentData[i].nType == index) {
                if (vEquipmentData[i].nTypeIndex == m_vEquipStorage[(DefineEnum.EquipmentType)index]) {
                    return vEquipmentData[i];
                }
            }
        }
        return data;
    }

    /// <summary>
    /// Same lookup as GetEquipToIndex, but for any level instead of the equipped one.
    /// </summary>
    public DefineStruct.EquipmentData GetEquipLocalData(DefineEnum.EquipmentType type, int index) {
        DefineStruct.EquipmentData data = new DefineStruct.EquipmentData();
        for (int i = 0; i < vEquipmentData.Count; i++) {
            if (vEquipmentData[i].nType == (int)type) {
                if (vEquipmentData[i].nTypeIndex == index) {
                    return vEquipmentData[i];
                }
            }
        }
        return data;
    }

    /// <summary>
    /// Picks a random type index among entries of that type and grade. Random.Range with ints
    /// excludes its upper bound, and at least one entry must match.
    /// </summary>
    public int GetEquipLocalDataToGade(DefineEnum.EquipmentType type,int Grade)
    {
        List<int> index = new List<int>();
        for (int i = 0; i < vEquipmentData.Count; i++) {
            if (vEquipmentData[i].nType == (int)type) {
                if (vEquipmentData[i].nGrade == Grade) {
                    index.Add(vEquipmentData[i].nTypeIndex);
                }
            }
        }
        return index[UnityEngine.Random.Range(0, index.Count)];
    }

    //아이템 매칭
    public void EquipmentInitialize() {
        // Weapon and shield models follow the level one to one, as level+1. Armor and helmet
        // change model every 10 levels as ceil((level+1)/10). Example: levels 0 to 9 give "armor1"
        // and level 10 gives "armor2". Helmet also passes that number as an extra argument.
        for (int i = 0; i < ((int)DefineEnum.EquipmentType.MAX); i++) {
            switch ((DefineEnum.EquipmentType)i) {
                case DefineEnum.EquipmentType.Weapon: {
                        EquipmentManager.GetInstance().EquipmentChangeEx((DefineEnum.EquipmentType)i, "weapon" + (m_vEquipStorage[(DefineEnum.EquipmentType)i] + 1));
                        break;
                    }
                case DefineEnum.EquipmentType.Shield: {
                        EquipmentManager.GetInstance().EquipmentChangeEx((DefineEnum.EquipmentType)i, "shield" + (m_vEquipStorage[(DefineEnum.EquipmentType)i] + 1));
                        break;
                    }
                case DefineEnum.EquipmentType.Armor: {
                        EquipmentManager.GetInstance().EquipmentChangeEx((DefineEnum.EquipmentType)i, "armor" + (Mathf.CeilToInt((m_vEquipStorage[(DefineEnum.EquipmentType)i] + 1) / 10f)));
                        break;
                    }
                case DefineEnum.EquipmentType.Helmet: {
                        EquipmentManager.GetInstance().EquipmentChangeEx((DefineEnum.EquipmentType)i, "helmet" + (Mathf.CeilToInt((m_vEquipStorage[(DefineEnum.EquipmentType)i] + 1) / 10f)), (Mathf.CeilToInt((m_vEquipStorage[(DefineEnum.EquipmentType)i] + 1) / 10f)));
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Stores the level first, so the name built below uses the new value.
    /// </summary>
    public void SetEquip(DefineEnum.EquipmentType type, int index) {
        m_vEquipStorage[type] = index;
        switch (type) {
            case DefineEnum.EquipmentType.Weapon: {
                    EquipmentManager.GetInstance().EquipmentChangeEx(type, "weapon" + (m_vEquipStorage[type]+ 1));
                    break;
                }
            case DefineEnum.EquipmentType.Shield: {
                    EquipmentManager.GetInstance().EquipmentChangeEx(type, "shield" + (m_vEquipStorage[type] + 1));
                    break;
                }
            case DefineEnum.EquipmentType.Armor: {
                    EquipmentManager.GetInstance().EquipmentChangeEx(type, "armor" + (Mathf.CeilToInt((m_vEquipStorage[type]+ 1) / 10f)));
                    break;
                }
            case DefineEnum.EquipmentType.Helmet: {
                    EquipmentManager.GetInstance().EquipmentChangeEx(type, "helmet" + (Mathf.CeilToInt((m_vEquipStorage[type] + 1) / 10f)), (Mathf.CeilToInt((m_vEquipStorage[type] + 1) / 10f)));
                    break;
                }
        }
    }

    /// <summary>
    /// Raises the level by exactly one with no upper bound here. It applies the same prefab name
    /// rule, logs the new level, then resets the equipment fairy tip timer.
    /// </summary>
    public void UpgradeEquip(DefineEnum.EquipmentType type) {
        m_vEquipStorage[type]++;
        switch (type) {
            case DefineEnum.EquipmentType.Weapon: {
                    EquipmentManager.GetInstance().EquipmentChangeEx(type, "weapon" + (m_vEquipStorage[type] + 1));
                    HDLogger.Instance.Value(LogValues.EQUIPMENT_WEAPON_LEVEL, m_vEquipStorage[type]);
                    break;
                }
            case DefineEnum.EquipmentType.Shield: {
                    EquipmentManager.GetInstance().EquipmentChangeEx(type, "shield" + (m_vEquipStorage[type] + 1));
                    HDLogger.Instance.Value(LogValues.EQUIPMENT_SHIELD_LEVEL, m_vEquipStorage[type]);
                    break;
                }
            case DefineEnum.EquipmentType.Armor: {
                    EquipmentManager.GetInstance().EquipmentChangeEx(type, "armor" + (Mathf.CeilToInt((m_vEquipStorage[type] + 1) / 10f)));
                    HDLogger.Instance.Value(LogValues.EQUIPMENT_ARMOR_LEVEL, m_vEquipStorage[type]);
                    break;
                }
            case DefineEnum.EquipmentType.Helmet: {
                    EquipmentManager.GetInstance().EquipmentChangeEx(type, "helmet" + (Mathf.CeilToInt((m_vEquipStorage[type] + 1) / 10f)), (Mathf.CeilToInt((m_vEquipStorage[type] + 1) / 10f)));
                    HDLogger.Instance.Value(LogValues.EQUIPMENT_HELM_LEVEL, m_vEquipStorage[type]);
                    break;
                }
        }
        FairyTipTimeReset(DefineEnum.FairyTipType.Equipment);
    }

    /// <summary>
    /// Highest level across all equipment types, or 0 when every type is at level 0.
    /// </summary>
    public int GetHighEquipmentLevel() {
        int nHighLv = 0;
        for (int i = 0; i < (int)DefineEnum.EquipmentType.MAX; i++) {
            if(nHighLv < m_vEquipStorage[(DefineEnum.EquipmentType)i]) {
                nHighLv = m_vEquipStorage[(DefineEnum.EquipmentType)i];
            }
        }
        return nHighLv;
    }
    #endregion

    #region Achievement

    /// <summary>
    /// nAdd is the new absolute progress value, not a delta. Most types pre-increment their counter
    /// here, so each call counts one event. TotalPlayTime, GetTotalGold, BuyMagicStone, WatchAD and
    /// WaveClear read a value kept elsewhere. The ranges passed to GPAchievementCheck select which
    /// Google Play entries each type drives.
    /// </summary>
    public void UpAddAchievementCount(DefineEnum.AchievementConditionType cType) {
        long nAdd = 0;
        switch (cType) {
            case DefineEnum.AchievementConditionType.TotalPlayTime: {
                    nAdd = (int)TotalPlayTime;
                    GPAchievementCheck(25, 35, (int)nAdd);
                    break;
                }
            case DefineEnum.AchievementConditionType.GetTotalGold: {
                    // The long total is cast to int before it is stored as progress.
                    nAdd = (int)m_nAccGold;
                    break;
                }
            case DefineEnum.AchievementConditionType.AchievementClear: {
                    // The completion count grows on every call for this type, even once that
                    // achievement itself is maxed.
                    nAdd = ++m_nAchievementCompleteCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.BuyMagicStone: {
                    nAdd = m_nAccMagicStone;
                    break;
                }
            case DefineEnum.AchievementConditionType.CharacterUpgrade: {
                    nAdd = ++m_nCharacterUpgradeCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.Death: {
                    nAdd = ++m_nDeathCount;
                    GPAchievementCheck(20, 25, (int)nAdd);
                    break;
                }
            case DefineEnum.AchievementConditionType.DeathAfterLive: {
                    nAdd = ++m_nDeathAfterLiveCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.GetItem: {
                    nAdd = ++m_nGetItemCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.GetTreasureBox: {
                    nAdd = ++m_nTreasureBoxGetCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.BuyEquipment: {
                    nAdd = ++m_nEquipmentUpgradeCount;
                    GPAchievementCheck(35, 45, (int)nAdd);
                    break;
                }
            case DefineEnum.AchievementConditionType.MonsterKill: {
                    nAdd = ++m_nMonsterKillCount;
                    GPAchievementCheck(0, 10, (int)nAdd);
                    break;
                }
            case DefineEnum.AchievementConditionType.SkillUpgrade: {
                    nAdd = ++m_nSkillUpgradeCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.SkillUse: {
                    nAdd = ++m_nSkillUseCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.TouchHeal: {
                    nAdd = ++m_nTouchHealCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.WatchAD: {
                    nAdd = m_nWatchAdCount;
                    break;
                }
            case DefineEnum.AchievementConditionType.WaveClear: {
                    // Counts cleared waves as last played wave minus one. Example: last played
                    // wave 12 gives 11, which also feeds Google Play entries 10 to 19.
                    nAdd = m_nLastPlayWave-1;
                    GPAchievementCheck(10, 20, (int)nAdd);
                    break;
                }
        }
        // Progress is written only while it is below the maximum. Popup and new button fire once
        // it reaches the maximum, also when a value jumps past it.
        if (m_vAchievementData[cType].nRewardConditionCount < m_vAchievementData[cType].nRewardConditionCountMax) {
            m_vAchievementData[cType].nRewardConditionCount = nAdd;
            if (m_vAchievementData[cType].nRewardConditionCount >= m_vAchievementData[cType].nRewardConditionCountMax) {
                SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, true);
                StartAchievementPop(HDText.TextManager.instance.GetText(m_vAchievementData[cType].strName));
            }
        }
        // The achievement list cell for this type is refreshed on every call, whether or not
        // progress was written.
        ListManager.GetInstance().UpgradeAllCellAchievement(DefineEnum.ListViewType.AchievementSolo, cType);
    }
    /// <summary>
    /// Start is inclusive and end exclusive. Each entry is marked complete once when Value reaches
    /// its condition. The flag is set even without a login, so that entry is not unlocked on Google
    /// Play by a later check.
    /// </summary>
    private void GPAchievementCheck(int start, int end, int Value) {
        for (int i = start; i < end; i++) {
            if (!vGPAchievementInfo[i].bCompleteFlag && Value >= vGPAchievementInfo[i].nRewardCondition) {
                vGPAchievementInfo[i].bCompleteFlag = true;
                if (HDSocial.SocialManager.instance.m_bLoginFlag) {
                    SA_Singleton<GooglePlayManager>.Instance.UnlockAchievementById(vGPAchievementInfo[i].strCode);
                }
            }
        }
    }

    /// <summary>
    /// Reports the same values UpAddAchievementCount would store, without incrementing any counter.
    /// Types not listed give 0.
    /// </summary>
    public long GetAchievementNowCount(DefineEnum.AchievementConditionType cType) {
        switch (cType) {
            case DefineEnum.AchievementConditionType.TotalPlayTime: {
                    return (int)TotalPlayTime;
                }
            case DefineEnum.AchievementConditionType.GetTotalGold: {
                    return m_nAccGold;
                }
            case DefineEnum.AchievementConditionType.AchievementClear: {
                    return m_nAchievementCompleteCount;
                }
            case DefineEnum.AchievementConditionType.BuyMagicStone: {
                    return m_nAccMagicStone;
                }
            case DefineEnum.AchievementConditionType.CharacterUpgrade: {
                    return m_nCharacterUpgradeCount;
                }
            case DefineEnum.AchievementConditionType.Death: {
                    return m_nDeathCount;
                }
            case DefineEnum.AchievementConditionType.DeathAfterLive: {
                    return m_nDeathAfterLiveCount;
                }
            case DefineEnum.AchievementConditionType.GetItem: {
                    return m_nGetItemCount;
                }
            case DefineEnum.AchievementConditionType.GetTreasureBox: {
                    return m_nTreasureBoxGetCount;
                }
            case DefineEnum.AchievementConditionType.BuyEquipment: {
                    return m_nEquipmentUpgradeCount;
                }
            case DefineEnum.AchievementConditionType.MonsterKill: {
                    return m_nMonsterKillCount;
                }
            case DefineEnum.AchievementConditionType.SkillUpgrade: {
                    return m_nSkillUpgradeCount;
                }
            case DefineEnum.AchievementConditionType.SkillUse: {
                    return m_nSkillUseCount;
                }
            case DefineEnum.AchievementConditionType.TouchHeal: {
                    return m_nTouchHealCount;
                }
            case DefineEnum.AchievementConditionType.WatchAD: {
                    return m_nWatchAdCount;
                }
            case DefineEnum.AchievementConditionType.WaveClear: {
                    return (m_nLastPlayWave - 1);
                }
        }
        return 0;
    }
    public bool GetAchievementCompleteFlag(DefineEnum.AchievementConditionType cType) {
        return m_vAchievementData[(cType)].bCompleteFlag;
    }

    /// <summary>
    /// Only MAGICSTONE rewards are paid here, without counting toward BuyMagicStone. The next
    /// achievement is set before the button is re-evaluated, so the button reflects whether any
    /// reward is still claimable. Saving comes last, after all state changes.
    /// </summary>
    public void GetAchievementReward(DefineEnum.AchievementConditionType cType) {
        if(m_vAchievementData[cType].eRewardType == DefineEnum.AchievementRewardType.MAGICSTONE) {
            AddMagicStone(m_vAchievementData[cType].nRewardCount, false);
        }
        SetNextAchievement(cType);
        SetNewButtonActive(DefineEnum.GameNewButtonUIType.ACHIEVEMENT, GetIsPossibleAchievementReward());
        FairyTipTimeReset(DefineEnum.FairyTipType.Achievement);
        SaveDataFile();
    }
    #endregion
}
