using UnityEngine;
using System.Collections;
using DefineEnum;

public partial class GameMain : MonoBehaviour
{
	public GameObject TabObject;
	public UILabel AchievementPopLabel;
	public UILabel PlayRewardLabel;

	const float AchievementPopTime = 2f;

	// Speed 2 while on; a paused game gets it when it resumes.
	public void AccSpeedBuff(bool flag)
	{
		if (DM.m_bGamePause)
			DM.GameSpeedBackup = flag ? 2f : 1f;
		else
			DM.GameSpeed = flag ? 2f : 1f;
	}

	// The buffs hold the fairy buttons down; a fairy with the automatic ability keeps its button held.
	public void AutoAttackBuff(bool flag)
	{
		AttackButton.SendMessage("OnPress", flag || DM.GetFairyAbility(FairyType.Attaker, FairyAbilityType.AutoHeal) != 0);
	}

	public void AutoHealBuff(bool flag)
	{
		DM.m_bHealButtonFlag = flag || DM.GetFairyAbility(FairyType.Healer, FairyAbilityType.AutoHeal) != 0 || DM.GetFairyAbility(FairyType.Healer, FairyAbilityType.Revival) != 0;
		if (DM.m_bHealButtonFlag && !DM.m_bAttackButtonFlag)
			DM.m_eGameTouchState = GameTouchState.Heal;
		else if (!DM.m_bHealButtonFlag && DM.m_eGameTouchState == GameTouchState.Heal)
			DM.m_eGameTouchState = DM.m_bAttackButtonFlag ? GameTouchState.Attack : GameTouchState.None;
	}

	public void ClickHideTab()
	{
		DM.m_bHideFlag = !DM.m_bHideFlag;
		TabObject.SetActive(!DM.m_bHideFlag);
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
