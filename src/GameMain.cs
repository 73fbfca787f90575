using UnityEngine;
using System.Collections;

public class GameMain : MonoBehaviour
{
	public GameObject AttackerFairy;
	public GameObject HealerFairy;
	public SkeletonAnimation AttackerFairyAnimation;
	public SkeletonAnimation HealerFairyAnimation;
	public GameObject AttackerBackgroundEffect;
	public GameObject HealerBackgroundEffect;
	public UIButton AttackButton;
	public UISprite AttackButtonSprite;
	public UIButton HealButton;
	public UISprite HealButtonSprite;
	public GameObject[] BuffAddPopup = new GameObject[5];
	public UILabel[] BuffAddPopupLabel = new UILabel[5];
	public UILabel[] BuffButtonTimeLabel = new UILabel[5];
	public GameObject CharacterParent;
	public Collider2D[] GroundCollider2D;
	public Transform NGUICoinParent;
	public GameObject PosionButtonX;
	public UIButton[] SkillButtonObject;
	public UIReuseGrid StoreScrollGrid;
	public UIScrollView StoreScrollView;
	public UIToggle StoreToggleObject;
	public bool SwordNoToMonsterFlag;
	public Transform camTransform;

	public void AccSpeedBuff(bool flag) { }
	public void AutoAttackBuff(bool flag) { }
	public void AutoHealBuff(bool flag) { }
	public void ClickHideTab() { }
	public void PlayRewardNextProcess() { }
	public IEnumerator StartAchievementPop(string comment) { yield break; }
}
