using UnityEngine;

/// <summary>
/// The hero stands and fights: while monsters are in DataManager.MonsterAttackList it hits the head of
/// the list on its attack interval (1 / AttSpeed seconds of game time); at 0 HP it goes DYING, then DIE.
/// The skills in use raise its blows by their fSkillAbility, and it holds the Super Strike that DataManager.SuperSkillAttack fires.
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
	private bool m_bSuperStrikeSet;

	void Awake()
	{
		m_Animation = GetComponent<SkeletonAnimation>();
	}

	void Update()
	{
		DataManager DM = DataManager.instance;
		// SuperSkillAttack clears its callback once it has run, so the hero sets it again.
		if (!m_bSuperStrikeSet)
		{
			m_bSuperStrikeSet = true;
			DM.SuperAttackSkillCallback += SuperStrike;
		}
		if (m_bPause)
			return;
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
			if (m_fTime >= 1f / (Stat.AttSpeed * SkillAbility(DefineEnum.SkillType.AttackSpeedUp, 1f)))
			{
				m_fTime = 0f;
				Attack();
			}
			break;
		}
	}

	// A critical hit (CriticalPercent %) multiplies Att by Critical; a blow that overkills is a one-punch.
	// Power Up multiplies Att, Sharp Edge Critical, Keen Eye adds its percent, and the attacker fairies'
	// AddHeal10Percent share raises the blow.
	void Attack()
	{
		float damage = Stat.Att * SkillAbility(DefineEnum.SkillType.AttackUp, 1f)
			* (1f + DataManager.instance.GetFairyAbility(DefineEnum.FairyType.Attaker, DefineEnum.FairyAbilityType.AddHeal10Percent));
		bool critical = Random.Range(0, 100) < Stat.CriticalPercent + SkillAbility(DefineEnum.SkillType.CriticalPercentUp, 0f);
		if (critical)
			damage *= Stat.Critical * SkillAbility(DefineEnum.SkillType.CriticalUp, 1f);
		Util.instance.PlaySpineAnimation(m_Animation, "attack1", false);
		DataManager.instance.AttackOneMonster(damage, critical, DataManager.instance.AttackOnePunchMonster(damage));
	}

	// A skill in use gives its fSkillAbility; otherwise the blow takes the value without it.
	float SkillAbility(DefineEnum.SkillType type, float without)
	{
		DefineStruct.HeroSkillData skill = DataManager.instance.m_vHeroSkillData[(int)type];
		return skill.bSkillUseFlag ? skill.fSkillAbility : without;
	}

	// Super Strike: Att times the skill's fSkillAbility on the monster in front.
	void SuperStrike()
	{
		m_bSuperStrikeSet = false;
		float damage = Stat.Att * DataManager.instance.m_vHeroSkillData[(int)DefineEnum.SkillType.SuperAttack].fSkillAbility;
		DataManager.instance.AttackOneMonster(damage, false, DataManager.instance.AttackOnePunchMonster(damage));
	}

	// While the Heal state is on (heal button held) or the auto heal runs, the hero gets back its Heal stat a second, raised by
	// the healer fairies' AddHeal10Percent share, up to HPMax.
	void Heal(float dt)
	{
		DataManager DM = DataManager.instance;
		if ((DM.m_eGameTouchState != DefineEnum.GameTouchState.Heal && !DM.GM.m_bAutoHeal) || DM.m_eGameState != DefineEnum.GameState.PLAY)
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
