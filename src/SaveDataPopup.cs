/*
 * Confirmation popup for saving data. InitializePopup wires up its tween, panel and background
 * references, sets the scale appear animation and fills in the localized message and button texts.
 * SaveClick starts a new save request through SocialManager.
 */
using UnityEngine;
using HDPopup;
using HDSocial;

public class SaveDataPopup : PopupBase
{
	public UILabel TextLabel;
	public UILabel OkLabel;
	public UILabel CancelLabel;

	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		m_TweenPosition = GetComponentInChildren<TweenPosition> ();
		m_TweenRotation = GetComponentInChildren<TweenRotation> ();
		m_TweenScale = GetComponentInChildren<TweenScale> ();
		m_TweenAlpha = GetComponentInChildren<TweenAlpha> ();
		m_Panel = GetComponent<UIPanel> ();
		// PopupManager activates BackgroundObject when it adds the popup, so the prefab needs a
		// child named BackgroundPanel.
		BackgroundObject = transform.FindChild ("BackgroundPanel").gameObject;

		SetAppearAnimationType (DefineEnum.PopupAnimationType.Scale2);

		TextLabel.text = HDText.TextManager.instance.GetText ("Popup_DataSaveText");
		HDText.TextManager.instance.SetFont (TextLabel);

		OkLabel.text = HDText.TextManager.instance.GetText ("Common_Okay");
		HDText.TextManager.instance.SetFont (OkLabel);

		CancelLabel.text = HDText.TextManager.instance.GetText ("Common_Close");
		HDText.TextManager.instance.SetFont (CancelLabel);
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

	public void SaveClick ()
	{
		SocialManager.instance.ActionNewGameSaveRequest ();
	}
}
