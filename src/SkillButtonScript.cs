using UnityEngine;
using DefineEnum;

/// <summary>
/// A skill button of the Main scene (SkillButton0..9, m_nIndex = SkillType). A tap on an unlocked skill that is not
/// in use uses it: its flag is on for its cool time (nSkillCoolTime, the one time its table row gives), kept in
/// vSkillUsedInfo as the save expects, its DataManager effect runs where it has one and SkillUse counts. While the
/// auto skill buff is on, the usable skills are used by themselves, the screen-wide attack only on enough monsters.
/// </summary>
public class SkillButtonScript : MonoBehaviour
{
	public int m_nIndex;
	float m_fWaitTime;

	void OnClick()
	{
		DataManager DM = DataManager.instance;
		DefineStruct.HeroSkillData skill = DM.m_vHeroSkillData[m_nIndex];
		DefineStruct.SkillUsedInfo info = DM.vSkillUsedInfo[m_nIndex];
		if (!skill.bSkillUnlockStateFlag || skill.bSkillUseFlag || info.eNowUsedState != SkillUseDataSaveState.NotUse)
			return;

		skill.bSkillUseFlag = true;
		info.eNowUsedState = SkillUseDataSaveState.Use;
		info.nWaitTime = skill.nSkillCoolTime;
		m_fWaitTime = skill.nSkillCoolTime;
		switch ((SkillType)m_nIndex)
		{
		case SkillType.SuperAttack:
			// The hero's strike on the monster in front (HeroObject sets the callback), then the stun.
			DM.SuperSkillAttack();
			DM.SwordLockMonster();
			break;
		case SkillType.AreaOfEffectAttack:
			DM.AttackAllMonsterInScreen();
			break;
		case SkillType.AreaOfEffectFreeze:
			DM.FreezeAllMonsterInScreen();
			break;
		}
		DM.UpAddAchievementCount(AchievementConditionType.SkillUse);
	}

	void Update()
	{
		DataManager DM = DataManager.instance;
		DefineStruct.HeroSkillData skill = DM.m_vHeroSkillData[m_nIndex];
		DefineStruct.SkillUsedInfo info = DM.vSkillUsedInfo[m_nIndex];
		if (info.eNowUsedState == SkillUseDataSaveState.Use)
		{
			// A skill the save left in use goes on for the seconds it had left.
			if (!skill.bSkillUseFlag)
			{
				skill.bSkillUseFlag = true;
				m_fWaitTime = info.nWaitTime;
			}
			m_fWaitTime -= Time.deltaTime;
			info.nWaitTime = Mathf.CeilToInt(m_fWaitTime);
			if (m_fWaitTime <= 0f)
			{
				skill.bSkillUseFlag = false;
				info.eNowUsedState = SkillUseDataSaveState.NotUse;
			}
		}
		else if (DM.AutoSkillCheckFlag && DM.isSkillUsePossible() && (m_nIndex != (int)SkillType.AreaOfEffectAttack || DM.isPossibleAllMonsterAttackInScreen()))
			OnClick();
	}
}
