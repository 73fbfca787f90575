/*
 * A lazily created singleton that holds, per ListViewType, the cell GameObjects or
 * AchievementCellData entries a list view shows, so other code can refresh them without holding
 * the lists itself. Screens register a list with addList, which replaces any earlier list of that
 * type. UpgradeAllCell and UpdateCell push updates into registered cells, while
 * UpgradeAllCellAchievement only raises refresh flags on achievement data. Character, skill and
 * equipment refreshes are skipped unless DataManager reports the matching active tab.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

public class ListManager
{
    //ListView의 Cell을 Refresh해주기 위한 List
    private Dictionary<DefineEnum.ListViewType, List<GameObject>> dictionary;
    /// <summary>
    /// Holds only the achievement types; deleteList sends AchievementSolo and AchievementRefresh
    /// here and every other type to dictionary.
    /// </summary>
    private Dictionary<DefineEnum.ListViewType, List<AchievementCellData>> AchieveDictionary;

    /// <summary>
    /// Read once in the constructor, so a later change to DataManager.instance is not seen here.
    /// </summary>
    private DataManager DM;

    private static ListManager pInstance = null;
    /// <summary>
    /// The instance is created on the first call, and the same instance and dictionaries are
    /// returned from then on.
    /// </summary>
    public static ListManager GetInstance()
    {
        if (pInstance == null)
        {
            pInstance = new ListManager();
        }

        return pInstance;
    }

    private ListManager()
    {
        // 이중 리스트 초기화.
        dictionary = new Dictionary<DefineEnum.ListViewType, List<GameObject>>();
        AchieveDictionary = new Dictionary<DefineEnum.ListViewType, List<AchievementCellData>>();
        DM = DataManager.instance;

    }

    /// <summary>
    /// For non-achievement types, removing first lets a screen register the same type again without
    /// Dictionary.Add throwing on a duplicate key. The caller's list reference is stored, so later
    /// changes to that list are seen here.
    /// </summary>
    public void addList(DefineEnum.ListViewType type, List<GameObject> list)
    {
        deleteList(type);
        dictionary.Add(type, list);
    }

    /// <summary>
    /// Uses the same replace-then-add pattern; deleteList clears AchieveDictionary only for
    /// AchievementSolo and AchievementRefresh.
    /// </summary>
    public void addList(DefineEnum.ListViewType type, List<AchievementCellData> list)
    {
        deleteList(type);
        AchieveDictionary.Add(type, list);
    }

    // 클리어.
    public void ClearList()
    {
        dictionary.Clear();
        AchieveDictionary.Clear();
    }
    /// <summary>
    /// Removes the type only from the dictionary it belongs to, and does nothing if the type was
    /// never registered.
    /// </summary>
    public void deleteList(DefineEnum.ListViewType type)
    {
        switch (type)
        {
            case DefineEnum.ListViewType.AchievementSolo:
            case DefineEnum.ListViewType.AchievementRefresh:
                if (AchieveDictionary.ContainsKey(type))
                { AchieveDictionary.Remove(type); }
                break;
            default:
                if (dictionary.ContainsKey(type))
                { dictionary.Remove(type); }
                break;
        }
    }

    // 리스트 업데이트.
    public void UpgradeAllCell(DefineEnum.ListViewType type)
    {
        // An unregistered type is ignored, and so is a registered type without a case below.
        if (dictionary.ContainsKey(type))
        {
            switch (type)
            {
                case DefineEnum.ListViewType.FairyAttacker:
                case DefineEnum.ListViewType.FairyHealer:
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            // Fairy cells refresh every time, with no active-tab check.
                            dictionary[type][i].GetComponent<FairyCellObject>().CellUpdate();
                        }
                    }
                    break;

                case DefineEnum.ListViewType.CharacterStatTab:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Character)  // 현재 캐릭터 탭일때만.
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            // The stat tab and its gold check share the Character tab guard and
                            // differ only in the value passed to UpdateData: 1 here, 0 for
                            // CharacterStatTabGoldCheck.
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(1);
                        }
                    }
                    break;

                case DefineEnum.ListViewType.CharacterStatTabGoldCheck:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Character)  // 현재 캐릭터 탭일때만.
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(0); //캐릭터 탭 돈 체크.
                        }
                    }
                    break;

                case DefineEnum.ListViewType.SkillGoldCheck:
                    // SkillGoldCheck passes 0 and SkillUnlockCheck passes 1, both under the Skill
                    // tab guard.
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(0);
                        }
                    }
                    break;
                case DefineEnum.ListViewType.SkillUnlockCheck:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(1);
                        }
                    }
                    break;

                //장비 탭일때.
                case DefineEnum.ListViewType.EquipmentAll:
                    // EquipmentAll passes 0 and EquipmentItemRefresh passes 1 to UpdateData.
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(0); //전체 장비 탭 돈 체크
                        }
                    }
                    break;

                case DefineEnum.ListViewType.EquipmentItemRefresh:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(1); //전체 장비 전부 다시 설정.
                        }
                    }
                    break;
            }
        }
    }

    // UpgradeAllCell Achievement
    public void UpgradeAllCellAchievement(DefineEnum.ListViewType type, DefineEnum.AchievementConditionType condition)
    {
        // Nothing is redrawn here; the method only sets m_bRefreshFlag on the stored data entries,
        // and AchievementRefresh ignores condition.
        if (AchieveDictionary.ContainsKey(type))
        {
            switch (type)
            {
                // all
                case DefineEnum.ListViewType.AchievementRefresh:
                    for (int i = 0; i < AchieveDictionary[type].Count; ++i)
                    {
                        AchieveDictionary[type][i].m_bRefreshFlag = true;
                    }
                    break;

                // solo
                case DefineEnum.ListViewType.AchievementSolo:
                    // The condition's enum value is used directly as the list index, so the
                    // AchievementSolo list must be ordered by AchievementConditionType. For
                    // example, a condition with value 3 flags the fourth entry, and a value past
                    // the end throws ArgumentOutOfRangeException.
                    AchieveDictionary[type][(int)condition].m_bRefreshFlag = true;
                    break;
            }
        }
    }




    /// <summary>
    /// Refreshes one cell, and only for the fairy types. Index must lie within the registered list,
    /// and a null or destroyed entry is skipped.
    /// </summary>
    public void UpdateCell(DefineEnum.ListViewType type, int index)
    {
        if (dictionary.ContainsKey(type))
        {
            switch (type)
            {
                case DefineEnum.ListViewType.FairyAttacker:
                case DefineEnum.ListViewType.FairyHealer:
                    if (dictionary[type][index] != null)
                    {
                        dictionary[type][index].GetComponent<FairyCellObject>().CellUpdate();
                    }

                    break;
            }
        }
    }
}
