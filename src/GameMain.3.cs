using UnityEngine;
using System.Collections;

public partial class GameMain : MonoBehaviour
{
	public void AccSpeedBuff(bool flag) { }
	public void AutoAttackBuff(bool flag) { }
	public void AutoHealBuff(bool flag) { }
	public void ClickHideTab() { }
	public void PlayRewardNextProcess() { }
	public IEnumerator StartAchievementPop(string comment) { yield break; }
}
