using UnityEngine;
using DormeBex;

// Asks the player to write what to improve (text in the view); OK opens a mail to the makers. Cancel closes it (ClosePopup).
public class EmailSendPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;
	public UILabel CancelLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		OkLabel.text = DrateLio.TextManager.instance.GetText("Common_Okay");
		CancelLabel.text = DrateLio.TextManager.instance.GetText("Common_Close");
		DrateLio.TextManager.instance.SetFont(TextLabel);
		DrateLio.TextManager.instance.SetFont(OkLabel);
		DrateLio.TextManager.instance.SetFont(CancelLabel);
	}

	public void OkButtonClick()
	{
		Application.OpenURL("mailto:support@example.com");
		ClosePopup();
	}
}
