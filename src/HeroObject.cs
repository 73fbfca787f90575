using UnityEngine;

public class HeroObject : MonoBehaviour
{
	public DefineStruct.UnitStat Stat = new DefineStruct.UnitStat();
	public bool m_bPoisonFlag;

	public void AnimationPlayRun() { }
	public void Pause(bool flag) { }
}
