using UnityEngine;
using HDPopup;

// Tells the player a newer version is out (text in the view); OK opens the store page the server named.
public class AppUpdatePopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		OkLabel.text = HDText.TextManager.instance.GetText("Common_Okay");
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(OkLabel);
	}

	public void OkButtonClick()
	{
		Application.OpenURL(DataManager.instance.marketURL);
	}
}
