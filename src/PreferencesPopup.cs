/*
 * Settings popup that mirrors three stored toggles (music, sound effects and push notifications)
 * in on/off labels and sprites, and also shows the login state, the device ID and localized texts.
 * InitializePopup draws the starting state from DataManager and SocialManager. Each toggle handler
 * flips the stored flag and redraws the same set of objects, so the two places must agree on which
 * sprite means on. The other buttons hand off to the store tab, leaderboard, achievements, data
 * save and load, and the coupon and language popups through PopupManager or SocialManager.
 */
using UnityEngine;
using HDPopup;
using HDSocial;

public class PreferencesPopup : PopupBase
{
	public UILabel BGMLabel;
	public UILabel SoundLabel;
	public UILabel NotiLabel;

	public GameObject BGMOnLabel;
	public GameObject BGMOffLabel;

	public GameObject BGMOnSprite;
	public GameObject BGMOffSprite;
	public UISprite BGMSprite;

	public GameObject SoundOnLabel;
	public GameObject SoundOffLabel;

	public GameObject SoundOnSprite;
	public GameObject SoundOffSprite;
	public UISprite SoundSprite;
	
	public GameObject PushOnLabel;
	public GameObject PushOffLabel;

	public GameObject PushOnSprite;
	public GameObject PushOffSprite;
	public UISprite PushSprite;
	
	public UILabel ReviewLabel;
	public UILabel MagicStoneLabel;
	public UILabel RankingLabel;
	public UILabel AchievementLabel;
	public UILabel CouponLabel;
	public UILabel SaveDataLabel;
	public UILabel LoadDataLabel;
	public UILabel TitleLabel;

	public GameObject LogInButton;
	public GameObject LogOnSprite;
	public GameObject LogOnLabel;
	public UILabel LogOnTextLabel;
	public UILabel IDLabel;

	public UILabel LanguageLabel;

	/// <summary>
	/// Sets the appear animation, then syncs each toggle with its stored flag: ui_setting_6 with
	/// the On objects shown means enabled, and ui_setting_5 with the Off objects shown means
	/// disabled. The UIButton's normalSprite is set as well, so the button's normal state keeps the
	/// new sprite.
	/// </summary>
	protected override void InitializePopup ()
	{
		m_MeObject = gameObject;
		SetAppearAnimationType (DefineEnum.PopupAnimationType.Scale2);

		if (DataManager.instance.m_bBGMFlag) {
			BGMOnSprite.SetActive (true);
			BGMOnLabel.SetActive (true);
			BGMOffLabel.SetActive (false);
			BGMOffSprite.SetActive (false);
			BGMSprite.spriteName = "ui_setting_6";
			BGMSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_6";
		} else {
			BGMOnSprite.SetActive (false);
			BGMOnLabel.SetActive (false);
			BGMOffLabel.SetActive (true);
			BGMOffSprite.SetActive (true);
			BGMSprite.spriteName = "ui_setting_5";
			BGMSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_5";
		}

		if (DataManager.instance.m_bSoundFlag) {
			SoundOnSprite.SetActive (true);
			SoundOnLabel.SetActive (true);
			SoundOffLabel.SetActive (false);
			SoundOffSprite.SetActive (false);
			SoundSprite.spriteName = "ui_setting_6";
			SoundSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_6";
		}else {
			SoundOffLabel.SetActive (true);
			SoundOffSprite.SetActive (true);
			SoundOnSprite.SetActive (false);
			SoundOnLabel.SetActive (false);
			SoundSprite.spriteName = "ui_setting_5";
			SoundSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_5";
		}

		if (DataManager.instance.m_bPushNotificationFlag) {
			PushOnSprite.SetActive (true);
			PushOnLabel.SetActive (true);
			PushOffLabel.SetActive (false);
			PushOffSprite.SetActive (false);
			PushSprite.spriteName = "ui_setting_6";
			PushSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_6";
		} else {
			PushOffLabel.SetActive (true);
			PushOffSprite.SetActive (true);
			PushOnSprite.SetActive (false);
			PushOnLabel.SetActive (false);
			PushSprite.spriteName = "ui_setting_5";
			PushSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_5";
		}

		// When logged in, the logged-in sprite and label replace the login button; otherwise only
		// the button shows.
		if (SocialManager.instance.m_bLoginFlag) {
			LogOnSprite.SetActive (true);
			LogOnLabel.SetActive (true);
			LogInButton.SetActive (false);
		} else {
			LogOnSprite.SetActive (false);
			LogOnLabel.SetActive (false);
			LogInButton.SetActive (true);
		}

		// Labels that are not assigned are skipped. TitleLabel has no such check and must be
		// assigned.
		if(IDLabel != null)
		{
			IDLabel.text = "ID : " + Util.instance.GetUniqueID();
		}

		if(BGMLabel != null)
		{
			BGMLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_BGMText");
			HDText.TextManager.instance.SetFont(BGMLabel);
		}
		if(SoundLabel != null)
		{
			SoundLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_SoundText");
			HDText.TextManager.instance.SetFont(SoundLabel);
		}
		if(NotiLabel != null)
		{
			NotiLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_NotiText");
			HDText.TextManager.instance.SetFont(NotiLabel);
		}
		if(MagicStoneLabel != null)
		{
			MagicStoneLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_StoneText");
			HDText.TextManager.instance.SetFont(MagicStoneLabel);
		}
		if(RankingLabel != null)
		{
			RankingLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_RankingText");
			HDText.TextManager.instance.SetFont(RankingLabel);
		}
		if(AchievementLabel != null)
		{
			AchievementLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_AchieveText");
			HDText.TextManager.instance.SetFont(AchievementLabel);
		}
		if(ReviewLabel != null)
		{
			ReviewLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_ReviewText");
			HDText.TextManager.instance.SetFont(ReviewLabel);
		}
		if(CouponLabel != null)
		{
			CouponLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_CouponText");
			HDText.TextManager.instance.SetFont(CouponLabel);
		}
		if(SaveDataLabel != null)
		{
			SaveDataLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_SaveDataText");
			HDText.TextManager.instance.SetFont(SaveDataLabel);
		}
		if(LoadDataLabel != null)
		{
			LoadDataLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_LoadDataText");
			HDText.TextManager.instance.SetFont(LoadDataLabel);
		}

		TitleLabel.text = HDText.TextManager.instance.GetText("Popup_Preferences_Title");
		HDText.TextManager.instance.SetFont(TitleLabel);
		if(LogOnTextLabel != null)
		{
			LogOnTextLabel.text = HDText.TextManager.instance.GetText("OptionPopup_GoogleLoginText");
			HDText.TextManager.instance.SetFont(LogOnTextLabel);
		}
		if(LanguageLabel != null)
		{
			// Shows the name of the language for the stored country code. For any other code the
			// label keeps its old text, although its font is still set.
			switch (DataManager.instance.m_eCountryCode)
			{
			case DefineEnum.HDCountryCode.US:
				LanguageLabel.text = "English";
				break;
			case DefineEnum.HDCountryCode.ES:
				LanguageLabel.text = "Español";
				break;
			case DefineEnum.HDCountryCode.FR:
				LanguageLabel.text = "Français";
				break;
			case DefineEnum.HDCountryCode.JP:
				LanguageLabel.text = "日本語";
				break;
			case DefineEnum.HDCountryCode.KR:
				LanguageLabel.text = "한국어";
				break;
			case DefineEnum.HDCountryCode.CN:
				LanguageLabel.text = "简体中文";
				break;
			case DefineEnum.HDCountryCode.TW:
				LanguageLabel.text = "繁體中文";
				break;
			default:
				break;
			}
			HDText.TextManager.instance.SetFont(LanguageLabel);
		}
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

	/// <summary>
	/// Flips the stored music flag and redraws its toggle. Turning music on picks the track by
	/// wave: wave 498 plays GameBGM, while wave 499 and above plays GameBGM2. Turning it off stops
	/// the music.
	/// </summary>
	public void BGMButtonClick ()
	{
		DataManager.instance.m_bBGMFlag = DataManager.instance.m_bBGMFlag ? false : true;
		if (DataManager.instance.m_bBGMFlag) {
			BGMOnSprite.SetActive (true);
			BGMOnLabel.SetActive (true);
			BGMOffLabel.SetActive (false);
			BGMOffSprite.SetActive (false);
			BGMSprite.spriteName = "ui_setting_6";
			BGMSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_6";
			if (DataManager.instance.m_nNowWave < 499) {
				HDSound.SoundManager.instance.PlayBGM (HDSound.eSound.GameBGM);
			} else {
				HDSound.SoundManager.instance.PlayBGM (HDSound.eSound.GameBGM2);
			}
		} else {
			BGMOnSprite.SetActive (false);
			BGMOnLabel.SetActive (false);
			BGMOffLabel.SetActive (true);
			BGMOffSprite.SetActive (true);
			BGMSprite.spriteName = "ui_setting_5";
			BGMSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_5";
			HDSound.SoundManager.instance.StopBGM ();
		}
	}

	/// <summary>
	/// Flips the sound-effect flag. Turning it off also stops every sound now playing; turning it
	/// on plays nothing.
	/// </summary>
	public void SoundButtonClick ()
	{
		DataManager.instance.m_bSoundFlag = DataManager.instance.m_bSoundFlag ? false : true;
		if (DataManager.instance.m_bSoundFlag) {
			SoundOnSprite.SetActive (true);
			SoundOnLabel.SetActive (true);
			SoundOffLabel.SetActive (false);
			SoundOffSprite.SetActive (false);
			SoundSprite.spriteName = "ui_setting_6";
			SoundSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_6";
		} else {
			SoundOffLabel.SetActive (true);
			SoundOffSprite.SetActive (true);
			SoundOnSprite.SetActive (false);
			SoundOnLabel.SetActive (false);
			SoundSprite.spriteName = "ui_setting_5";
			SoundSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_5";
			HDSound.SoundManager.instance.PlaySoundAllStop ();
		}
	}

	/// <summary>
	/// Flips the push flag. Turning it off cancels all scheduled local notifications through the
	/// Android notification manager; turning it on schedules none here.
	/// </summary>
	public void NotiButtonClick ()
	{
		DataManager.instance.m_bPushNotificationFlag = DataManager.instance.m_bPushNotificationFlag ? false : true;
		if (DataManager.instance.m_bPushNotificationFlag) {
			PushOnSprite.SetActive (true);
			PushOnLabel.SetActive (true);
			PushOffLabel.SetActive (false);
			PushOffSprite.SetActive (false);
			PushSprite.spriteName = "ui_setting_6";
			PushSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_6";
		} else {
			PushOffLabel.SetActive (true);
			PushOffSprite.SetActive (true);
			PushOnSprite.SetActive (false);
			PushOnLabel.SetActive (false);
			PushSprite.spriteName = "ui_setting_5";
			PushSprite.gameObject.GetComponent<UIButton> ().normalSprite = "ui_setting_5";
			SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications ();
		}
	}

	public void EvaluateButtonClick ()
	{
		
	}
	
	/// <summary>
	/// Switches the game to the store tab: it shows the store toggle, scrolls the list back to its
	/// start, refreshes all cells and records Store as the active tab. If m_bHideFlag is set, the
	/// hidden tabs are brought back, and then every popup closes, this one included.
	/// </summary>
	public void MagicStoneButtonClick ()
	{
		DataManager.instance.GM.StoreToggleObject.Set (true);
		DataManager.instance.GM.StoreScrollView.ResetPosition ();
		DataManager.instance.GM.StoreScrollGrid.UpdateAllCellData ();
		DataManager.instance.m_eActiveTabType = DefineEnum.ActiveTabType.Store;

		if (DataManager.instance.m_bHideFlag) {
			DataManager.instance.GM.ClickHideTab ();
		}
		PopupManager.instance.CloseAllPopup();
	}

	public void RankingButtonClick ()
	{
		SocialManager.instance.ShowLeaderboard (DefineEnum.SocialType.GooglePlay);
	}

	public void AchievementClick ()
	{
		SocialManager.instance.ShowAchievement(DefineEnum.SocialType.GooglePlay);
	}

	/// <summary>
	/// Saving needs a login. Without one, a text popup asking the player to log in stacks over this
	/// popup.
	/// </summary>
	public void SaveDataClick ()
	{
		if (!SocialManager.instance.m_bLoginFlag) {
			PopupManager.instance.CreateTextPopup (HDText.TextManager.instance.GetText ("LoginPleaseText"), DefineEnum.PopupAddType.Overlap);
		} else {
			// The save popup uses the default Overlap, so this popup stays open beneath it.
			PopupManager.instance.CreatePopup (DefineEnum.PopupType.SaveDataPopup);
		}
	}

	/// <summary>
	/// Loading also needs a login; with one, loading starts directly, with no confirming popup.
	/// </summary>
	public void LoadDataClick ()
	{
		if (!SocialManager.instance.m_bLoginFlag) {
			PopupManager.instance.CreateTextPopup (HDText.TextManager.instance.GetText ("LoginPleaseText"), DefineEnum.PopupAddType.Overlap);
		} else {
			SocialManager.instance.GooglePlayDataLoad ();
		}
	}

	public void FacebookLoginButtonClick ()
	{
		
	}

	/// <summary>
	/// This popup's login display is set only in InitializePopup.
	/// </summary>
	public void GoogleLoginButtonClick ()
	{
		SocialManager.instance.Login (DefineEnum.SocialType.GooglePlay);
	}

	public void ReviewButtonClick ()
	{
		Application.OpenURL("market://details?id=com.example.heroprotect");
	}

	/// <summary>
	/// PopupManager ignores this click if another create is still in progress.
	/// </summary>
	public void CouponButtonClick ()
	{
		PopupManager.instance.CreatePopup (DefineEnum.PopupType.CouponPopup);
	}

	/// <summary>
	/// The language popup stacks over this one by the default Overlap.
	/// </summary>
	public void LanguageButtonClick()
	{
		PopupManager.instance.CreatePopup (DefineEnum.PopupType.LanguagePopup);
	}
}
