/*
 * Checks the package store popup: the price it shows, a purchase without payment, a paid purchase
 * validated by the test server, and Korean or fallback prices. OpenPackage opens the popup from
 * GameMain and settles before returning it. The popup sets timeScale to 0 while open, and
 * timeScale is back at 1 after a granted purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
	static PackagePopup OpenPackage()
	{
		Find<GameMain>("GameMain").PackagePopupOpen();
		Settle();
		return Open<PackagePopup>();
	}

	[Fact]
	public void UnpaidPurchaseShowsFailureAndDropsTheIndicator()
	{
		DataManager dm = StartMain();
		PackagePopup popup = OpenPackage();
		Assert.Equal("$0.99", popup.SaleCostLabel.text);
		Assert.Equal(0f, Time.timeScale);

		// FakeStore pays nothing unless PayPurchases is set, so the buy fails: the failure text
		// shows, the indicator drops and nothing is granted.
		popup.BuyPackage();
		Player.Step();
		Assert.Equal(HDText.TextManager.instance.GetText("StoreCell_FailedText"), Open<TextPopup>().TextLabel.text);
		Assert.False(Indicator.instance.m_bIndicatorFlag);
		Assert.False(dm.vPackageProductData[0].bPackageBuyFlag);
		Assert.Equal(0, dm.m_nMagicStone);
	}

	[Fact]
	public void PaidPurchaseIsValidatedAndGrantsThePackage()
	{
		// The server runs before StartMain and payment is switched on; four steps let the purchase
		// be granted, confirmed once to the store and its token consumed once.
		StartServer();
		FakeStore.PayPurchases = true;
		DataManager dm = StartMain();
		int attackLevel = dm.m_nHeroAttLevel;
		OpenPackage().BuyPackage();
		Player.Run(4);
		Assert.True(dm.vPackageProductData[0].bPackageBuyFlag);
		Assert.Equal(30, dm.m_nMagicStone);
		Assert.Equal(330, dm.GetDroptItemCount(0));
		Assert.True(dm.m_vStoreBuffData[(int)DefineEnum.StoreBuffType.Gold].bUseFlag);
		Assert.Equal(attackLevel + CommonHeader.GetInstance().PackageCharacterLevelUpCount, dm.m_nHeroAttLevel);
		Assert.Equal(new[] { "PACKAGE.BATTLESUPPORT.1" }, FakeStore.Confirmed);
		Assert.Single(Server.ConsumedTokens);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Indicator.instance.m_bIndicatorFlag);
	}

	// Korean players see the won prices of CommonHeader; without a store the dollar fallback shows.
	[Fact]
	public void PackagePricesByLanguageAndStore()
	{
		Application.systemLanguage = SystemLanguage.Korean;
		StartMain();
		PackagePopup popup = OpenPackage();
		Assert.Equal("\\[s]6,600[/s]", popup.PrevCostLabelKR.text);
		Assert.Equal("\\3,300", popup.SaleCostLabelKR.text);
		Assert.True(popup.CostBackgroundKR.activeSelf);
		popup.ExitButton();
		Settle();

		Application.systemLanguage = SystemLanguage.English;
		Application.internetReachability = NetworkReachability.NotReachable;
		// Going offline with a Purchaser added and the cycle set to 0 lets the popup reopen, and
		// it shows the 2.99$ fallback in the KR label.
		Object.FindObjectOfType<GameMain>().gameObject.AddComponent<Purchaser>();
		DataManager.instance.PackagePopupActiveTimeCycle = 0;
		popup = OpenPackage();
		Assert.Equal("2.99$", popup.SaleCostLabelKR.text);
	}
}
