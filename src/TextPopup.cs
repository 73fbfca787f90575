using DormeBex;

/// <summary>
/// A message with one close button; PopupManager.CreateTextPopup fills TextLabel.
/// </summary>
public class TextPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;

	protected override void InitializePopup()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		OkLabel.text = DrateLio.TextManager.instance.GetText("Common_Okay");
		DrateLio.TextManager.instance.SetFont(TextLabel);
		DrateLio.TextManager.instance.SetFont(OkLabel);
	}

	public void OkButtonClick()
	{
		ClosePopup();
	}
}
