using UnityEngine;
using HDPopup;

// Asks before quitting; the back key opens it when no other popup is open. Cancel closes it (ClosePopup).
public class ExitPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;
	public UILabel CancelLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		TextLabel.text = HDText.TextManager.instance.GetText("Popup_ExitTitle");
		OkLabel.text = HDText.TextManager.instance.GetText("Common_Okay");
		CancelLabel.text = HDText.TextManager.instance.GetText("Common_Close");
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(OkLabel);
		HDText.TextManager.instance.SetFont(CancelLabel);
	}

	public void OkButtonClick()
	{
		Application.Quit();
	}
}
