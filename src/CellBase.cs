using UnityEngine;
using DefineEnum;
using HDText;

/// <summary>
/// A row of the character, skill or equipment tab on its own label: UpdateData(1) writes it anew,
/// UpdateData(0) only dims it while the next upgrade is out of reach. Tapping a row buys its next level.
/// </summary>
public class CellBase : MonoBehaviour
{
	public ActiveTabType m_eTabType;
	public int m_nIndex;
	bool m_bStarted;
	bool m_bBuyPossible;

	// A cell fills itself when it first shows and whenever its tab shows again.
	void Start() { m_bStarted = true; UpdateData(1); }
	void OnEnable() { if (m_bStarted) UpdateData(1); }

	public void UpdateData(int type)
	{
		DataManager DM = DataManager.instance;
		string text = "";
		long cost = 0;
		bool possible = false;
		switch (m_eTabType)
		{
			case ActiveTabType.Character:
				HeroStatType stat = (HeroStatType)m_nIndex;
				int[] level = { DM.m_nHeroAttLevel, DM.m_nHeroSwordLevel, DM.m_nHeroHpLevel, DM.m_nHeroDefLevel, DM.m_nHeroCriticalLevel, DM.m_nHeroRecoveryLevel };
				cost = DM.GetHeroStatToUpgradeCostData(stat, 0);
				possible = DM.m_nGold >= cost;
				text = stat + " Lv." + level[m_nIndex] + " (" + cost + ")";
				break;
			case ActiveTabType.Skill:
				DefineStruct.HeroSkillData skill = DM.m_vHeroSkillData[m_nIndex];
				cost = skill.nSkillUpCost;
				possible = skill.bSkillUnlockStateFlag && cost <= DM.m_nGold && skill.nSkillLevel + 1 < DM.SkillUpgradeMax[m_nIndex];
				text = TextManager.instance.GetText(DM.vHeroSkillInfo[m_nIndex].strSkillName) + (skill.bSkillUnlockStateFlag ? " Lv." + skill.nSkillLevel + " (" + cost + ")" : ": " + TextManager.instance.GetText(DM.vHeroSkillInfo[m_nIndex].strSkillUnlockText));
				break;
			case ActiveTabType.Equipment:
				cost = DM.GetEquipToIndex(m_nIndex).nMaterialNeedCount;
				possible = DM.GetDroptItemCount(m_nIndex) >= cost;
				text = TextManager.instance.GetText(DM.GetEquipToIndex(m_nIndex).strName) + " Lv." + DM.m_vEquipStorage[(EquipmentType)m_nIndex] + " (" + DM.GetDroptItemCount(m_nIndex) + "/" + cost + ")";
				break;
		}
		UILabel label = GetComponent<UILabel>();
		if (type == 1)
			label.text = text;
		label.alpha = possible ? 1f : 0.5f;
		m_bBuyPossible = possible;
	}

	// One level at a time, as the auto upgrades buy them.
	void OnClick()
	{
		DataManager DM = DataManager.instance;
		UpdateData(0);
		if (!m_bBuyPossible)
			return;
		if (m_eTabType == ActiveTabType.Character)
		{
			DM.CharacterStatLevelUp((HeroStatType)m_nIndex);
			DM.UpAddAchievementCount(AchievementConditionType.CharacterUpgrade);
			DM.GameHeroDataInit(true);
		}
		else if (m_eTabType == ActiveTabType.Skill)
		{
			DM.UseGold(DM.m_vHeroSkillData[m_nIndex].nSkillUpCost);
			DM.SkillUpgrade(m_nIndex, DM.m_vHeroSkillData[m_nIndex].nSkillLevel + 1);
		}
		else if (m_eTabType == ActiveTabType.Equipment)
		{
			// The materials of index i upgrade the equipment type i, as EquipmentAutoUpgrade does for every type.
			DM.UseItem(m_nIndex, DM.GetEquipToIndex(m_nIndex).nMaterialNeedCount);
			DM.UpgradeEquip((EquipmentType)m_nIndex);
			DM.UpAddAchievementCount(AchievementConditionType.BuyEquipment);
			ListManager.GetInstance().UpgradeAllCell(ListViewType.EquipmentAll);
			DM.GameHeroDataInit(true);
		}
		UpdateData(1);
	}
}
