/*
 * Runs the game against a local server started by each test. The tests cover push-token sign-in on
 * the logo scene, the version check on the title scene, and coupon redemption from the preferences
 * popup and from direct requests. Each reply is checked through player data, popups, opened URLs,
 * the log and the server's recorded requests.
 */
using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
	[Fact]
	public void PushTokenIsStoredAndRegistered()
	{
		// The server starts before the scene loads so the sign-in goes to its URL instead of the
		// closed default port.
		StartServer();
		LoadScene("Logo");
		string token = SA_Singleton<GoogleCloudMessageService>.Instance.registrationId;
		Assert.Equal(token, DataManager.instance.m_strToken);
		Assert.True(DataManager.instance.m_GCMTokenCallbackFlag);
		// One more frame lets the sign-in reach the server, which stores the token under the
		// device identifier.
		Player.Step();
		Assert.Equal(token, Server.PushTokens[SystemInfo.deviceUniqueIdentifier]);
		Assert.True(DataManager.instance.bSignFlag);
	}

	[Fact]
	public void TitleVersionCheckWithTheServer()
	{
		// From the start: the push token's sign-in is answered while the logo shows.
		StartServer();
		// A version newer than the app's hides the start button and offers the update popup with
		// the market link.
		Server.LatestVersion = "9.9.9";
		LoadScene("Logo");
		Assert.True(Player.RunUntil(() => UnityEngine.SceneManagement.SceneManager.activeSceneName == "Title", 200));
		Player.Run(3);
		Settle();
		Assert.Null(GameObject.Find("ButtonSprite"));
		Assert.Equal(GameServer.Server.MarketURL, DataManager.instance.marketURL);
		Open<AppUpdatePopup>().OkButtonClick();
		Assert.Contains(GameServer.Server.MarketURL, Application.OpenedURLs);

		Server.LatestVersion = "1.0.0";
		LoadScene("Title");
		Player.Run(3);
		Assert.True(GameObject.Find("ButtonSprite").activeSelf);
		Assert.Contains("POST sign/sign", Server.Requests);
	}

	[Fact]
	public void CouponFromPreferencesIsRedeemed()
	{
		StartServer();
		DataManager dm = StartMain();
		Find<GameMain>("GameMain").PreferencesButtonClick();
		Settle();
		Open<PreferencesPopup>().CouponButtonClick();
		Settle();
		Open<CouponPopup>().OkButtonClick();
		// OK with an empty code field opens no result popup.
		Assert.Null(Open<CouponTextPopup>());
		Find<UIInput>("CouponInput").value = "WELCOME";
		Open<CouponPopup>().OkButtonClick();
		Player.Run(2);
		Assert.Equal(10000, dm.m_nGold);
		Assert.Equal(50, dm.m_nMagicStone);
		Assert.False(Indicator.instance.m_bIndicatorFlag);
		string text = Open<CouponTextPopup>().TextLabel.text;
		Assert.Contains("10000", text);
		Assert.Contains("50", text);
	}

	// Every reward field, the wave reward's reset, an unknown code and no network.
	[Fact]
	public void CouponRepliesGrantOrExplain()
	{
		StartServer();
		DataManager dm = StartMain();
		// SUPPORT grants 5 of each of the four drop items and turns on the first five store buffs,
		// without asking for a reset.
		Redeem("SUPPORT");
		for (int i = 0; i < 4; i++)
			Assert.Equal(5, dm.GetDroptItemCount(i));
		for (int i = 0; i < 5; i++)
			Assert.True(dm.m_vStoreBuffData[i].bUseFlag);
		Assert.False(Open<CouponTextPopup>().ResetFlag);
		PopupManager().CloseAllPopup();
		Settle();

		// JUMP50 sets both the current and the last played wave to 50. Its popup carries the reset
		// flag, so closing it requests a quit.
		Redeem("JUMP50");
		Assert.Equal(50, dm.m_nNowWave);
		Assert.Equal(50, dm.m_nLastPlayWave);
		Assert.True(Open<CouponTextPopup>().ResetFlag);
		Open<CouponTextPopup>().ClosePopup();
		Assert.True(Application.QuitRequested);
		Settle();

		Redeem("NOSUCHCODE");
		Assert.Equal(HDText.TextManager.instance.GetText("Coupon_NotCouponText"), Open<TextPopup>().TextLabel.text);
		Assert.Contains("coupon/" + LogStringHelper.Get(LogEventItem.COUPON_FAILED) + "/NOSUCHCODE/0", LogManager.GetInstance().LogData.ToString());
		PopupManager().CloseAllPopup();
		Settle();

		// With the closed port the request fails and the common network error text is shown.
		HDNetwork.NetworkManager.instance.DefaultURL = "http://127.0.0.1:9/";
		Redeem("WELCOME");
		Assert.Equal(HDText.TextManager.instance.GetText("Common_NetworkError"), Open<TextPopup>().TextLabel.text);
	}

	static HDPopup.PopupManager PopupManager() { return HDPopup.PopupManager.instance; }

	/// <summary>
	/// Sends a coupon request straight to the network manager, then runs two seconds so the reply
	/// is handled.
	/// </summary>
	static void Redeem(string code)
	{
		Web_Coupon coupon = new Web_Coupon(null);
		coupon.couponText = code;
		HDNetwork.NetworkManager.instance.Web_Request(coupon);
		Player.Run(2);
	}
}
