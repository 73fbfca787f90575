using UnityEngine;
using HDPopup;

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
		OkLabel.text = HDText.TextManager.instance.GetText("Common_Okay");
		CancelLabel.text = HDText.TextManager.instance.GetText("Common_Close");
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(OkLabel);
		HDText.TextManager.instance.SetFont(CancelLabel);
	}

	public void OkButtonClick()
	{
		Application.OpenURL("mailto:support@example.com");
		ClosePopup();
	}
}
