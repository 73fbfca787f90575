/*
 * A popup for entering a coupon code. InitializePopup localizes and sets fonts on its three
 * labels. OkButtonClick, given a non-empty code, raises the indicator and hands a Web_Coupon
 * request to the network manager.
 */
using HDPopup;

// The coupon code field; OK sends the code to the server (Web_Coupon shows the result). Cancel closes it (ClosePopup).
public class CouponPopup : PopupBase
{
	public UIInput CouponInput;
	public UILabel TitleLabel;
	public UILabel OkLabel;
	public UILabel CancelLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		TitleLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_CouponText");
		OkLabel.text = HDText.TextManager.instance.GetText("Common_Okay");
		CancelLabel.text = HDText.TextManager.instance.GetText("Common_Close");
		HDText.TextManager.instance.SetFont(TitleLabel);
		HDText.TextManager.instance.SetFont(OkLabel);
		HDText.TextManager.instance.SetFont(CancelLabel);
	}

	public void OkButtonClick()
	{
		// An empty or null field sends nothing and leaves the popup open.
		if (string.IsNullOrEmpty(CouponInput.value))
			return;
		// This popup never turns the indicator off again.
		Indicator.instance.SetIndicator(true);
		Web_Coupon coupon = new Web_Coupon(null);
		coupon.couponText = CouponInput.value;
		HDNetwork.NetworkManager.instance.Web_Request(coupon);
	}
}
