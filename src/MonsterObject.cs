using UnityEngine;
using System.Collections;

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

	// Design-screen pixels: where monsters come in, and how far from the hero a melee or a missile monster stops.
	const float StartX = 770f, MeleeRange = 90f, MissileRange = 300f;
	// Seconds of game time: from the swing to the blow, a missile's flight, the death before removal.
	const float HitTime = 0.3f, MissileTime = 0.5f, DyingTime = 0.5f;

	private DataManager DM;
	private DefineStruct.MonsterStat m_Data;
	private SkeletonAnimation m_Animation;
	private int m_nGroundIndex;
	private int m_nGaugeWidth;
	private float m_fAttackTime;
	private float m_fFreezeTime;
	private bool m_bPause;
	private bool m_bStop;

	void Awake()
	{
		m_Animation = GetComponent<SkeletonAnimation>();
	}

	/// <summary>
	/// Sets up a monster just spawned for a wave entry and enters it in DataManager.MonsterManager.
	/// </summary>
	public void Init(DefineStruct.WaveData data, int createNumber)
	{
		DM = DataManager.instance;
		m_Data = DM.vMonsterStat[(DM.m_nTotalLevel - 1) * 170 + data.nMonsterIndex];
		UnitCreateNumber = createNumber;
		Stat.CharacterState = DefineEnum.CharacterState.MOVE;
		Stat.Att = m_Data.nAtt;
		Stat.HP = m_Data.nHp;
		Stat.HPMax = m_Data.nHp;
		Stat.Def = m_Data.nDef;
		Stat.Critical = m_Data.nCtp * 0.01f;
		Stat.CriticalPercent = m_Data.nCt;
		Stat.Dex = m_Data.nDex;
		Stat.AttSpeed = m_Data.fAttSpeed;
		Stat.CoolTime = m_Data.fCoolTime;

		// Monsters take the four lanes in turn; the lane is the ground their coins and items fall on.
		m_nGroundIndex = createNumber % 4 + 1;
		Vector3 pos = Util.instance.UserToUnityPosition(new Vector3(StartX, 0, 0));
		transform.localPosition = new Vector3(pos.x, DM.HeroManager[0].transform.localPosition.y, DM.MonsterZlayer[m_nGroundIndex - 1]);
		transform.localScale = new Vector3(m_Data.fMonsterScale, m_Data.fMonsterScale, 1f);

		BossSpriteObject.SetActive(data.eStrongType == DefineEnum.MonsterStrongType.Boss);
		m_nGaugeWidth = GaugeForground.width;
		AttackLabel.text = m_Data.nAtt.ToString();
		UpdateGauge();
		Util.instance.PlaySpineAnimation(m_Animation, "running", true);
		DM.MonsterManager.Add(this);
	}

	void Update()
	{
		if (DM == null || m_bPause || m_bStop)
			return;
		float dt = Time.deltaTime * DM.GameSpeed;
		if (m_fFreezeTime > 0f)
		{
			m_fFreezeTime -= dt;
			return;
		}
		HeroObject hero = DM.HeroManager[0];
		switch (Stat.CharacterState)
		{
		case DefineEnum.CharacterState.MOVE:
			if (DM.GM.SwordNoToMonsterFlag)
				break;
			Vector3 user = Util.instance.UnityToUserPosition(transform.localPosition);
			user.x -= m_Data.nMove * dt;
			transform.localPosition = Util.instance.UserToUnityPosition(user);
			if (user.x - Util.instance.UnityToUserPosition(hero.transform.localPosition).x <= (m_Data.strMissilePrefabName == "" ? MeleeRange : MissileRange))
			{
				// Reached the hero: now the hero can hit it, and it attacks on its cool time.
				Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
				isTrigger = true;
				DM.MonsterAttackList.Add(this);
				DM.ViewUpMonster();
				Util.instance.PlaySpineAnimation(m_Animation, "waiting", true);
			}
			break;
		case DefineEnum.CharacterState.ATTACK:
			if (hero.Stat.CharacterState == DefineEnum.CharacterState.DYING || hero.Stat.CharacterState == DefineEnum.CharacterState.DIE)
				break;
			m_fAttackTime += dt;
			if (m_fAttackTime >= Stat.CoolTime)
				StartCoroutine(Attack());
			break;
		}
	}

	IEnumerator Attack()
	{
		Stat.CharacterState = DefineEnum.CharacterState.ATTACKING;
		Util.instance.PlaySpineAnimation(m_Animation, "attack", false);
		for (float t = 0f; t < HitTime; t += m_bPause ? 0f : Time.deltaTime * DM.GameSpeed)
			yield return null;
		if (Stat.CharacterState != DefineEnum.CharacterState.ATTACKING)
			yield break;

		if (m_Data.strMissilePrefabName == "")
		{
			bool critical = Random.Range(0, 100) < Stat.CriticalPercent;
			DM.AttackHeroToMonster(critical ? Stat.Att * Stat.Critical : Stat.Att, this, critical);
		}
		else
		{
			GameObject missile = Instantiate(Resources.Load(m_Data.strMissilePrefabName), Vector3.zero, Quaternion.identity) as GameObject;
			missile.transform.parent = transform.parent;
			missile.transform.localPosition = transform.localPosition;
			DM.StartCoroutine(FlyMissile(missile.transform, DM.HeroManager[0].transform, Stat.Att));
		}
		// A dodged blow or a missile ends the swing too, unless the hero is down.
		HeroObject hero = DM.HeroManager[0];
		if (Stat.CharacterState == DefineEnum.CharacterState.ATTACKING && hero.Stat.CharacterState != DefineEnum.CharacterState.DYING && hero.Stat.CharacterState != DefineEnum.CharacterState.DIE)
			SkillAttack();
	}

	// Runs on DataManager, so the missile still lands when its monster is gone.
	IEnumerator FlyMissile(Transform missile, Transform target, float damage)
	{
		Vector3 start = missile.localPosition;
		for (float t = 0f; t < 1f; )
		{
			t = Mathf.Min(1f, t + Time.deltaTime * DataManager.instance.GameSpeed / MissileTime);
			missile.localPosition = start + (target.localPosition - start) * t;
			yield return null;
		}
		Destroy(missile.gameObject);
		DataManager.instance.AttackHeroToMonsterMissile(damage);
	}

	void UpdateGauge()
	{
		long hp = Stat.HP < 0 ? 0 : Stat.HP;
		GaugeForground.width = (int)(m_nGaugeWidth * hp / Stat.HPMax);
		GaugeLabel.text = hp.ToString();
	}

	// Damage from every attack comes off HP as it is (AttackOnePunchMonster predicts kills that way).
	void Damage(float damage, bool oneShot)
	{
		if (Stat.CharacterState == DefineEnum.CharacterState.DYING || Stat.CharacterState == DefineEnum.CharacterState.DIE)
			return;
		Stat.HP -= (long)damage;
		UpdateGauge();
		if (Stat.HP <= 0)
			Die(oneShot);
	}

	void Die(bool oneShot)
	{
		// It stays in MonsterAttackList until deleted: AttackOneMonster still reads the list's head after the blow.
		Stat.CharacterState = DefineEnum.CharacterState.DYING;
		isTrigger = false;
		DM.AddMonsterKill(m_Data.nIndex);
		DM.UpAddAchievementCount(DefineEnum.AchievementConditionType.MonsterKill);
		Vector3 drop = transform.localPosition + new Vector3(0, 0.1f, 0);
		DM.CreateCoin(drop, Random.Range(m_Data.nGoldMin, m_Data.nGoldMax + 1), m_nGroundIndex);
		if (Random.Range(0, 100) < m_Data.nDropItemPercent)
			DM.CreateItem(drop, m_Data.nIndex, m_Data.nDropItemIndex, m_nGroundIndex);
		DM.GameClearCheck();
		StartCoroutine(Dying(oneShot));
	}

	// A one-shot monster is knocked away while it dies.
	IEnumerator Dying(bool oneShot)
	{
		Util.instance.PlaySpineAnimation(m_Animation, "dead", false);
		for (float t = 0f; t < DyingTime; )
		{
			float dt = Time.deltaTime * DM.GameSpeed;
			t += dt;
			if (oneShot)
				transform.localPosition = transform.localPosition + new Vector3(dt, dt, 0);
			yield return null;
		}
		Stat.CharacterState = DefineEnum.CharacterState.DIE;
		DeleteObject();
	}

	public void DamageMonster(float damage, bool isCritical, bool oneShot)
	{
		Damage(damage, oneShot);
	}

	public void MissileDamageMonster(float damage, bool isCritical, bool bonusMissile)
	{
		Damage(damage, false);
	}

	public void AllAttackDamageMonster(float damage)
	{
		Damage(damage, false);
	}

	// Stops the monster for the freeze skill's time.
	public void Freeze()
	{
		m_fFreezeTime = DM.m_vHeroSkillData[(int)DefineEnum.SkillType.AreaOfEffectFreeze].fSkillAbility;
	}

	public void MonsterStop()
	{
		m_bStop = true;
		Util.instance.PlaySpineAnimation(m_Animation, "waiting", true);
	}

	public void Pause(bool flag)
	{
		m_bPause = flag;
	}

	// The swing is over: the monster counts its cool time for the next attack.
	public void SkillAttack()
	{
		Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
		m_fAttackTime = 0f;
	}

	public void DeleteObject()
	{
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		// DM is null for a monster never entered, and counts as null once DataManager itself is gone.
		if (DM == null)
			return;
		DM.MonsterManager.Remove(this);
		DM.MonsterAttackList.Remove(this);
	}
}
