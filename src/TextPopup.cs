using HDPopup;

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
		OkLabel.text = HDText.TextManager.instance.GetText("Common_Okay");
		HDText.TextManager.instance.SetFont(TextLabel);
		HDText.TextManager.instance.SetFont(OkLabel);
	}

	public void OkButtonClick()
	{
		ClosePopup();
	}
}
