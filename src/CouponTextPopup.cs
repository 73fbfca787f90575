using UnityEngine;
using HDPopup;

/// <summary>
/// Lists what a coupon granted. With ResetFlag set (a wave reward) closing it quits the game, so the
/// player restarts at the new wave as Coupon_RebootText says.
/// </summary>
public class CouponTextPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;
	public bool ResetFlag;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		OkLabel.text = HDText.TextManager.instance.GetText("Common_Okay");
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(OkLabel);
	}

	public override void ClosePopup()
	{
		if (ResetFlag)
			Application.Quit();
		base.ClosePopup();
	}
}
