using DormeBex;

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
		OkLabel.text = DrateLio.TextManager.instance.GetText("Common_Okay");
		CancelLabel.text = DrateLio.TextManager.instance.GetText("Common_Close");
		DrateLio.TextManager.instance.SetFont(TextLabel);
		DrateLio.TextManager.instance.SetFont(OkLabel);
		DrateLio.TextManager.instance.SetFont(CancelLabel);
	}

	// The save is read with the tables when the Main scene starts; the flag makes that read take the backup.
	public void OkButtonClick()
	{
		DataManager.instance.m_bBackupFileLoadFlag = true;
		ClosePopup();
		FindObjectOfType<TitleManager>().TouchNextScene();
	}
}
