/*
 * Review prompt that adds one to a shared counter each time it initializes and offers three
 * choices. Next marks the prompt as complete once it has been shown more than twice. The no-fun
 * choice grants 10000 gold, saves, and replaces this popup with the email popup. Rate opens the
 * store page; when the app next resumes, a text popup replaces this one.
 */
using UnityEngine;
using HDPopup;

public class ReviewPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel NextLabel;
	public UILabel NoFunLabel;
	public UILabel RateLabel;

	private bool isBackgroundFlag;

	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType (DefineEnum.PopupAnimationType.Scale2);

		DataManager.instance.nReviewPopupActiveCount++;
		HDText.TextManager.instance.SetFont (TextLabel);
		HDText.TextManager.instance.SetFont (NextLabel);
		HDText.TextManager.instance.SetFont (NoFunLabel);
		HDText.TextManager.instance.SetFont (RateLabel);
	}

	protected override void StartPopup ()
	{

	}

	protected override void EnablePopup ()
	{
	
	}

	protected override void DisablePopup ()
	{

	}

	protected override void UpdatePopup ()
	{
		
	}

	protected override void LateUpdatePopup ()
	{

	}

	public void NextButtonClick ()
	{
		if (DataManager.instance.nReviewPopupActiveCount > 2) {
			DataManager.instance.bReviewPopupCompleteFlag = true;
		}
		ClosePopup ();
	}

	public void NoFunButtonClick ()
	{
		DataManager.instance.StoreAndAchievAddGold (10000);
		DataManager.instance.bReviewPopupCompleteFlag = true;
		DataManager.instance.SaveDataFile ();

		PopupManager.instance.CreatePopup (DefineEnum.PopupType.EmailSendPopup, DefineEnum.PopupAddType.PrevDelete);
	}

	public void RateButtonClick ()
	{
		Application.OpenURL ("market://details?id=com.example.gowar");
		DataManager.instance.bReviewPopupBackgroundFlag = true;
		isBackgroundFlag = true;
	}

	/// <summary>
	/// Runs when the app pauses or resumes. The local flag limits the text popup to one per Rate
	/// click.
	/// </summary>
	void OnApplicationPause (bool pause)
	{
		if (pause) {
			
		} else {
			if (isBackgroundFlag) {
				PopupManager.instance.CreateTextPopup("10000보상을 받았습니다",DefineEnum.PopupAddType.PrevDelete);
				isBackgroundFlag = false;
			}
		
		}
	}
}
