/*
 * Follows the boot flow from the Logo scene to Title and then to Main, checking what each scene
 * sets up on the way. The Logo test expects a US country code, a token and loaded text, then a
 * move to Title. The Title tests check the delayed touch button, one reminder notification, music,
 * and that two touches load Main only once. The last test checks the wave and the hero that Main
 * starts with.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void BootShowsLogoThenTitle()
	{
		LoadScene("Logo");
		Assert.Equal(DefineEnum.HDCountryCode.US, DataManager.instance.m_eCountryCode);
		Assert.Equal((int)DefineEnum.HDCountryCode.US, PlayerPrefs.GetInt("CountryCode"));
		Assert.False(string.IsNullOrEmpty(DataManager.instance.m_strToken));
		Assert.NotEqual("", HDText.TextManager.instance.GetText("TitleText"));

		Player.RunSeconds(1f);
		// After one second the logo sprite is fully visible; RunUntil then allows up to 200 steps
		// for Title to load.
		Assert.Equal(1f, Find<UISprite>("Logo").alpha);
		Assert.True(Player.RunUntil(() => SceneManager.activeSceneName == "Title", 200));
	}

	[Fact]
	public void TitleWithoutNetworkShowsTouchButtonAndReschedulesReminder()
	{
		LoadScene("Title");
		GameObject button = GameObject.Find("TitleManager").transform.Find("ButtonSprite").gameObject;
		Assert.False(button.activeSelf);
		// The touch button stays hidden until three steps have run and sign-in is flagged. 0.75 s
		// later its scale has moved off 1, and one reminder is scheduled a day (86400 s) ahead.
		Player.Run(3);
		Assert.True(DataManager.instance.bSignFlag);
		Assert.True(button.activeSelf);
		Player.RunSeconds(0.75f);
		Assert.NotEqual(Vector3.one.x, button.transform.localScale.x);
		Assert.False(Find<UILabel>("WarningMessageLabel") == null);
		Assert.Single(SA_Singleton<AndroidNotificationManager>.Instance.Scheduled);
		Assert.Equal(86400, SA_Singleton<AndroidNotificationManager>.Instance.Scheduled[0].seconds);
		Assert.True(HDSound.SoundManager.instance.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TouchLoadsMainOnce()
	{
		LoadScene("Title");
		TitleManager title = Find<TitleManager>("TitleManager");
		// A second touch must not queue a second load: the loop counts scene changes over ten
		// steps and expects exactly one, ending in Main.
		title.TouchNextScene();
		title.TouchNextScene();
		Assert.True(Indicator.instance.m_bIndicatorFlag);
		int loads = 0;
		string scene = SceneManager.activeSceneName;
		for (int i = 0; i < 10; i++)
		{
			Player.Step();
			if (SceneManager.activeSceneName != scene) { loads++; scene = SceneManager.activeSceneName; }
		}
		Assert.Equal(1, loads);
		Assert.Equal("Main", scene);
	}

	[Fact]
	public void MainSceneStartsTheWave()
	{
		DataManager dm = StartMain();
		Assert.Same(Find<GameMain>("GameMain"), dm.GM);
		Assert.Equal(170, dm.vMonsterStat.Count);
		Assert.Single(dm.HeroManager);
		Assert.True(dm.HeroManager[0].Stat.HP > 0);
		Assert.Equal(dm.HeroManager[0].Stat.HP, dm.HeroManager[0].Stat.HPMax);
		Assert.Equal(DefineEnum.GameState.PLAY, dm.m_eGameState);
		Assert.Equal("1", Label("WaveLabel"));
		Assert.True(dm.m_nWaveInMaxMonsterCount > 0);

		// Waits until every wave entry has spawned, so the monster count can be compared with the
		// wave data count.
		Player.RunUntil(() => dm.m_nMonsterCreatedIndex == dm.vGameWaveData.Count, 600);
		Assert.Equal(dm.vGameWaveData.Count, dm.MonsterManager.Count);
		Assert.Equal("weapon170", dm.HeroManager[0].GetComponent<SkeletonAnimation>().skeleton.FindSlot("weapon").Attachment.Name);
	}
}
