/*
 * Handles presses and releases of the attack button. Each press during live play fires bonus
 * missiles from the attacker fairy toward the nearest monster. Both press and release update the
 * shared touch state in DataManager, so the attack and heal buttons hand control to each other.
 */
using UnityEngine;

public class AttackButtonScript : MonoBehaviour
{
	void OnPress (bool flag)
	{
        DataManager.instance.m_bAttackButtonFlag = flag;

        // Missiles fire only on a press, and only when game speed is at least 1, at least one
        // monster exists, the game is in PLAY, and the first hero has HP left and is neither dying
        // nor dead.
        if (flag && DataManager.instance.GameSpeed >= 1 && DataManager.instance.MonsterManager.Count > 0 && DataManager.instance.m_eGameState == DefineEnum.GameState.PLAY && DataManager.instance.HeroManager[0].Stat.HP > 0 && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DYING && DataManager.instance.HeroManager[0].Stat.CharacterState != DefineEnum.CharacterState.DIE)
        {
            var count = 0;

            // At speed 2 each press fires two missiles; any other speed of 1 or more fires one.
            if (DataManager.instance.GameSpeed == 2)
                count = 2;
            else
                count = 1;

            for(int i = 0; i < count; i++)
                DataManager.instance.CreateBonusMissile(new Vector3(DataManager.instance.GM.AttackerFairy.transform.localPosition.x + 0.01f, DataManager.instance.GM.AttackerFairy.transform.localPosition.y + 0.04f, 0), DataManager.instance.GetNearMonsterPosition());
        }

        // A press takes the touch state only while heal is not held. A release hands the state to
        // heal if attack owned it and heal is still down, and otherwise clears it to None.
        if (flag && !DataManager.instance.m_bHealButtonFlag)
        {
            DataManager.instance.m_bAttackButtonFlag = flag;
            DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Attack;
        }
        else if (!flag)
        {
            DataManager.instance.m_bAttackButtonFlag = flag;
            if (DataManager.instance.m_eGameTouchState == DefineEnum.GameTouchState.Attack && DataManager.instance.m_bHealButtonFlag)
                DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.Heal;
            else
                DataManager.instance.m_eGameTouchState = DefineEnum.GameTouchState.None;
        }
        
	}

}
