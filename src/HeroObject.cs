using UnityEngine;

/// <summary>
/// The hero stands and fights: while monsters are in DataManager.MonsterAttackList it hits the head of
/// the list on its attack interval (1 / AttSpeed seconds of game time); at 0 HP it goes DYING, then DIE.
/// </summary>
public class HeroObject : MonoBehaviour
{
	public DefineStruct.UnitStat Stat = new DefineStruct.UnitStat();
	public bool m_bPoisonFlag;

	const float DyingTime = 1.5f;

	private SkeletonAnimation m_Animation;
	private bool m_bPause;
	private bool m_bDying;
	private float m_fTime;
	private float m_fHeal;

	void Awake()
	{
		m_Animation = GetComponent<SkeletonAnimation>();
	}

	void Update()
	{
		if (m_bPause)
			return;
		DataManager DM = DataManager.instance;
		float dt = Time.deltaTime * DM.GameSpeed;
		switch (Stat.CharacterState)
		{
		case DefineEnum.CharacterState.DYING:
			if (!m_bDying)
			{
				m_bDying = true;
				m_fTime = 0f;
				Util.instance.PlaySpineAnimation(m_Animation, "dead", false);
			}
			m_fTime += dt;
			if (m_fTime >= DyingTime)
				Stat.CharacterState = DefineEnum.CharacterState.DIE;
			break;
		case DefineEnum.CharacterState.DIE:
			break;
		default:
			m_bDying = false;
			Heal(dt);
			if (DM.MonsterAttackList.Count == 0)
			{
				if (Stat.CharacterState != DefineEnum.CharacterState.MOVE)
				{
					Stat.CharacterState = DefineEnum.CharacterState.MOVE;
					AnimationPlayRun();
				}
				m_fTime = 0f;
				break;
			}
			Stat.CharacterState = DefineEnum.CharacterState.ATTACK;
			m_fTime += dt;
			if (m_fTime >= 1f / Stat.AttSpeed)
			{
				m_fTime = 0f;
				Attack();
			}
			break;
		}
	}

	// A critical hit (CriticalPercent %) multiplies Att by Critical; a blow that overkills is a one-punch.
	void Attack()
	{
		float damage = Stat.Att;
		bool critical = Random.Range(0, 100) < Stat.CriticalPercent;
		if (critical)
			damage *= Stat.Critical;
		Util.instance.PlaySpineAnimation(m_Animation, "attack1", false);
		DataManager.instance.AttackOneMonster(damage, critical, DataManager.instance.AttackOnePunchMonster(damage));
	}

	// While the Heal state is on (heal button held, auto heal) the hero gets back its Heal stat a second, raised by
	// the healer fairies' AddHeal10Percent share, up to HPMax.
	void Heal(float dt)
	{
		DataManager DM = DataManager.instance;
		if (DM.m_eGameTouchState != DefineEnum.GameTouchState.Heal || DM.m_eGameState != DefineEnum.GameState.PLAY)
			return;
		m_fHeal += Stat.Recovery * (1f + DM.GetFairyAbility(DefineEnum.FairyType.Healer, DefineEnum.FairyAbilityType.AddHeal10Percent)) * dt;
		Stat.HP = System.Math.Min(Stat.HPMax, Stat.HP + (long)m_fHeal);
		m_fHeal -= (long)m_fHeal;
	}

	public void AnimationPlayRun()
	{
		Util.instance.PlaySpineAnimation(m_Animation, "running", true);
	}

	public void Pause(bool flag)
	{
		m_bPause = flag;
	}
}
