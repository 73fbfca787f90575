using UnityEngine;

/// <summary>
/// The heal button, beside AttackButtonScript: held, the touch goes to the heal (HeroObject heals the hero while the
/// Heal state is on) unless the attack button has it; each press counts TouchHeal.
/// </summary>
public class HealButtonScript : MonoBehaviour
{
	void OnPress (bool flag)
	{
		DataManager.instance.m_bHealButtonFlag = flag;

		if (flag)
			DataManager.instance.UpAddAchievementCount(DefineEnum.AchievementConditionType.TouchHeal);

		if (flag && !DataManager.instance.m_bAttackButtonFlag)
		{
			DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Heal;
		}
		else if (!flag && DataManager.instance.m_eGameTouchState == DefineEnum.GameTouchState.Heal)
		{
			DataManager.instance.m_eGameTouchState = DataManager.instance.m_bAttackButtonFlag ? DefineEnum.GameTouchState.Attack : DefineEnum.GameTouchState.None;
		}
	}
}
