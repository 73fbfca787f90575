using UnityEngine;
using DormeBex;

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
		TextLabel.text = DrateLio.TextManager.instance.GetText("Popup_ExitTitle");
		OkLabel.text = DrateLio.TextManager.instance.GetText("Common_Okay");
		CancelLabel.text = DrateLio.TextManager.instance.GetText("Common_Close");
		DrateLio.TextManager.instance.SetFont(TextLabel);
		DrateLio.TextManager.instance.SetFont(OkLabel);
		DrateLio.TextManager.instance.SetFont(CancelLabel);
	}

	public void OkButtonClick()
	{
		Application.Quit();
	}
}
