using UnityEngine;

public class MonsterObject : MonoBehaviour
{
	public DefineStruct.UnitStat Stat = new DefineStruct.UnitStat();
	public int UnitCreateNumber;
	public bool isTrigger;
	public Transform Monstertransform;
	public UISprite GaugeForground;
	public UISprite GaugeBakcground;
	public GameObject BossSpriteObject;
	public UILabel GaugeLabel;
	public UILabel AttackLabel;

	/// <summary>
	/// Sets up a monster just spawned for a wave entry and enters it in DataManager.MonsterManager.
	/// </summary>
	public void Init(DefineStruct.WaveData data, int createNumber)
	{
		UnitCreateNumber = createNumber;
		DataManager.instance.MonsterManager.Add(this);
	}

	public void DamageMonster(float damage, bool isCritical, bool oneShot) { }
	public void MissileDamageMonster(float damage, bool isCritical, bool bonusMissile) { }
	public void AllAttackDamageMonster(float damage) { }
	public void Freeze() { }
	public void MonsterStop() { }
	public void Pause(bool flag) { }
	public void SkillAttack() { }
	public void DeleteObject() { }
}
