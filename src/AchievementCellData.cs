using UnityEngine;
using DefineEnum;

/// <summary>
/// A row of the achievement list on its own label; a cell marked for refresh rewrites itself on its next frame shown. A tap claims it when finished.
/// </summary>
public class AchievementCellData : MonoBehaviour
{
	public AchievementConditionType m_eType;
	public bool m_bRefreshFlag = true;

	void Update()
	{
		if (!m_bRefreshFlag)
			return;
		m_bRefreshFlag = false;
		DefineStruct.AchievementInfo info = DataManager.instance.m_vAchievementData[m_eType];
		GetComponent<UILabel>().text = HDText.TextManager.instance.GetText(info.strName) + " " + DataManager.instance.GetAchievementNowCount(m_eType) + "/" + info.nRewardConditionCountMax;
	}

	// A finished achievement is claimed from its cell, its reward flying out of the cell; every claimed cell shows its next tier.
	void OnClick()
	{
		DataManager DM = DataManager.instance;
		DefineStruct.AchievementInfo info = DM.m_vAchievementData[m_eType];
		if (info.bCompleteFlag || DM.GetAchievementNowCount(m_eType) < info.nRewardConditionCountMax)
			return;
		DM.GetCompleteAchievement(gameObject);
		ListManager.GetInstance().UpgradeAllCellAchievement(ListViewType.AchievementRefresh, m_eType);
	}
}
