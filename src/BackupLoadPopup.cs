using HDPopup;

// Offers to start from the backup save (SuperSaveData.Back); its text is in the view. Cancel closes it (ClosePopup).
public class BackupLoadPopup : PopupBase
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

	// The save is read with the tables when the Main scene starts; the flag makes that read take the backup.
	public void OkButtonClick()
	{
		DataManager.instance.m_bBackupFileLoadFlag = true;
		ClosePopup();
		FindObjectOfType<TitleManager>().TouchNextScene();
	}
}
