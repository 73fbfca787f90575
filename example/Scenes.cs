using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's scenes, built as Unity would load them: the objects the scripts find by name or read
/// from their fields. World objects are in Unity units (640 pixels a unit, origin at the screen centre).
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		SceneManager.Register("Logo", LogoScene);
		SceneManager.Register("Title", TitleScene);
		SceneManager.Register("Main", MainScene);
	}

	static void LogoScene()
	{
		// The native plugin hands its results to the object named NativeManager.
		Object.DontDestroyOnLoad(View.Spawn("NativeManager", "HDNative.NativeManager"));
		View.Spawn("LogoManager", "LogoManager\nLogo: UISprite TweenAlpha from=0 to=1 TweenScale from=0.5,0.5,1 to=1,1,1 @LogoAlpha @LogoScale");
		// The push token's sign-in can open a popup while the logo shows: the scene holds a PopupManager wired to its popup objects, as the inspector sets it.
		View.Spawn("PopupManager", "HDPopup.PopupManager\nPopupParent: UIPanel\nTouchBlocking: UIWidget active=false @TouchBlockingObject\nPopupBackground: UISprite alpha=0 @Bakcground");
	}

	static void TitleScene()
	{
		View.Spawn("TitleManager", "TitleManager\nButtonCollider: BoxCollider2D");
		PopupObjects();
	}

	// What PopupManager.PopupSetting and Indicator look up by name.
	static void PopupObjects()
	{
		View.Spawn("PopupParent", "UIPanel");
		View.Spawn("TouchBlocking", "UIWidget");
		View.Spawn("PopupBackground", "UISprite");
		View.Spawn("Indicator", "Indicator\nIndicatorObject: UISprite active=false @MyGameObject");
	}

	static void MainScene()
	{
		PopupObjects();
		View.Spawn("Purchaser", "Purchaser");
		// The hand pointer: its press effect plays at its position child.
		View.Spawn("HandPoint", "HandPointScript\nposition:");

		string text = @"GameMain
CharacterParent:
CharacterParent/AttackerFairy: SkeletonAnimation skeletonDataAsset=Spine/Fairy/AttackerPet1 pos=-0.38,0.5 @AttackerFairyAnimation
CharacterParent/HealerFairy: SkeletonAnimation skeletonDataAsset=Spine/Fairy/HealerPet1 pos=-0.26,0.5 @HealerFairyAnimation
AttackerBackgroundEffect: active=false
HealerBackgroundEffect: active=false
AttackButton: UISprite UIButton AttackButtonScript @AttackButtonSprite
HealButton: UISprite UIButton HealButtonScript @HealButtonSprite
PosionButtonX: active=false
GoldLabel: UILabel
MagicStoneLabel: UILabel
WaveLabel: UILabel
";
		for (int i = 0; i < 5; i++)
			text += "BuffAddPopup" + i + ": UISprite BuffAddButton m_eBuffType=" + i + " active=false\nBuffAddPopup" + i + "/Label: UILabel\nBuffButtonTimeLabel" + i + ": UILabel\nNewButton" + i + ": UISprite active=false\n";
		for (int i = 0; i < 10; i++)
			text += "SkillButton" + i + ": UISprite UIButton SkillButtonScript m_nIndex=" + i + "\n";
		// Ground boxes under the road, one a lane; coins and items land on them.
		for (int i = 0; i < 4; i++)
			text += "CharacterParent/Ground" + i + ": BoxCollider2D size=2,0.05 pos=0," + (0.3f + 0.03f * i).ToString(System.Globalization.CultureInfo.InvariantCulture) + "\n";
		// The tab lists (hidden with the tabs by GameMain.ClickHideTab), one label a cell (a stat or skill cell taps to upgrade), and the achievement banner.
		string[] tabs = { "Character", "Skill", "Equipment" };
		int[] rows = { 6, 10, 4 };
		for (int t = 0; t < 3; t++)
			for (int i = 0; i < rows[t]; i++)
				text += "TabObject/" + tabs[t] + "List/" + tabs[t] + i + ": UILabel CellBase m_eTabType=" + tabs[t] + " m_nIndex=" + i + "\n";
		for (int i = 0; i < 16; i++)
			text += "TabObject/AchievementList/Achievement" + i + ": UILabel AchievementCellData m_eType=" + i + "\n";
		for (int i = 0; i < 12; i++)
			text += "TabObject/" + (i < 6 ? "AttackerFairyList/AttackerFairy" : "HealerFairyList/HealerFairy") + i % 6 + ": UILabel FairyCellObject m_eFairyType=" + (i < 6 ? "Attaker" : "Healer") + " m_nIndex=" + i % 6 + "\n";
		text += "AchievementPopLabel: UILabel active=false\n";

		GameObject root = View.Build("GameMain", text);
		GameMain gm = root.GetComponent<GameMain>();
		for (int i = 0; i < 5; i++)
		{
			gm.BuffAddPopup[i] = root.transform.Find("BuffAddPopup" + i).gameObject;
			gm.BuffAddPopupLabel[i] = root.transform.Find("BuffAddPopup" + i + "/Label").GetComponent<UILabel>();
			gm.BuffButtonTimeLabel[i] = root.transform.Find("BuffButtonTimeLabel" + i).GetComponent<UILabel>();
			gm.NewButtonObject[i] = root.transform.Find("NewButton" + i).gameObject;
		}
		gm.SkillButtonObject = new UIButton[10];
		for (int i = 0; i < 10; i++)
			gm.SkillButtonObject[i] = root.transform.Find("SkillButton" + i).GetComponent<UIButton>();
		gm.GroundCollider2D = new Collider2D[4];
		for (int i = 0; i < 4; i++)
			gm.GroundCollider2D[i] = root.transform.Find("CharacterParent/Ground" + i).GetComponent<Collider2D>();
		gm.CountUILabel = new UILabel[] { root.transform.Find("GoldLabel").GetComponent<UILabel>(), root.transform.Find("MagicStoneLabel").GetComponent<UILabel>(), root.transform.Find("WaveLabel").GetComponent<UILabel>() };
		Player.BringLive(root);

		// The hero stands at the left of the road (user position 150, 880).
		GameObject hero = Object.Instantiate(Resources.Load("Prefab/Game/Hero"), Vector3.zero, Quaternion.identity) as GameObject;
		hero.transform.parent = gm.CharacterParent.transform;
		hero.transform.localPosition = new Vector3(-0.328f, 0.375f, 0);
	}
}
