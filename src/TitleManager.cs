/*
 * Sets up the title screen. It applies fonts and localized text, swaps and rescales the title art
 * for non-Korean codes, and initialises popups and sound. It also starts a social login, registers
 * the push token and schedules a reminder notification. A coroutine keeps the start button hidden
 * until DataManager.bSignFlag turns true, then pulses its scale forever. Touching loads the Main
 * scene once, and the Android back key opens an exit popup unless the indicator is showing or a
 * popup handles the key.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

using HDNetwork;
using HDSound;
using HDPopup;
using HDSocial;

public class TitleManager : MonoBehaviour {
	
	/// <summary>
	/// Makes TouchNextScene start the scene load only once, however many touches arrive.
	/// </summary>
	private bool NextSceneFlag = false;

	public GameObject ButtonSprite;
	public GameObject ButtonCollider;

	public UI2DSprite TitleSprite;
	public UI2DSprite TouchSprite;

	public UILabel WarningMessageLabel;

	public UILabel BackupStartButtonLabel;
	
	
	// Use this for initialization
	void Start ()
	{
		HDText.TextManager.instance.SetFont (WarningMessageLabel);
		HDText.TextManager.instance.SetFont (BackupStartButtonLabel);

		// The backup start button stays visible only for code KR when the backup file exists.
		if(DataManager.instance.m_eCountryCode != DefineEnum.HDCountryCode.KR || Util.instance.ExistsFileDataToDataPath("SuperSaveData.Back") == false)
		{
			BackupStartButtonLabel.gameObject.SetActive(false);
		}

		if(WarningMessageLabel != null)
		{
			WarningMessageLabel.text = HDText.TextManager.instance.GetText("Popup_ExitTitle");
		}

		// MakePixelPerfect resets each sprite to native size before scaling, so factors do not
		// compound. With native width 400 and FixedRatio 1, the title becomes 520 wide; the KR
		// branch uses factor 1.0, leaving only FixedRatio.
		if(DataManager.instance.m_eCountryCode != DefineEnum.HDCountryCode.KR)
		{
			TitleSprite.sprite2D = (Sprite)Resources.Load ("Sprite/ui_title_2_en", typeof(Sprite));
			TitleSprite.MakePixelPerfect();
			TouchSprite.sprite2D = (Sprite)Resources.Load ("Sprite/ui_title_3_en", typeof(Sprite));
			TouchSprite.MakePixelPerfect();

			TitleSprite.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(360, 1030, 0));
			TitleSprite.width = (int)(TitleSprite.width * 1.3f * Util.instance.FixedRatio);
			TitleSprite.height = (int)(TitleSprite.height * 1.3f * Util.instance.FixedRatio);
			
			TouchSprite.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(360, 250, 0));
			TouchSprite.width = (int)(TouchSprite.width * 1.2f * Util.instance.FixedRatio);
			TouchSprite.height = (int)(TouchSprite.height * 1.2f * Util.instance.FixedRatio);
		}
		else
		{
			TitleSprite.MakePixelPerfect();
			TouchSprite.MakePixelPerfect();
			TitleSprite.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(360, 1030, 0));
			TitleSprite.width = (int)(TitleSprite.width * 1.0f * Util.instance.FixedRatio);
			TitleSprite.height = (int)(TitleSprite.height * 1.0f * Util.instance.FixedRatio);

			TouchSprite.transform.localPosition = Util.instance.UserToNguiPosition(new Vector3(360, 250, 0));
			TouchSprite.width = (int)(TouchSprite.width * 1.0f * Util.instance.FixedRatio);
			TouchSprite.height = (int)(TouchSprite.height * 1.0f * Util.instance.FixedRatio);
		}

		PopupManager.instance.PopupSetting();
		SoundManager.instance.Initialize ();
		SoundManager.instance.PlayBGM (eSound.TitleBGM);
		
		SocialManager.instance.Login (DefineEnum.SocialType.GooglePlay);
		
		// Cleared before the coroutine starts, so the button waits for the flag to be set again.
		DataManager.instance.bSignFlag = false;
		StartCoroutine(TouchSpriteAnimationStart());
		
		DataManager.instance.m_strToken = SA_Singleton<GoogleCloudMessageService>.Instance.registrationId;
		
		NetworkManager.instance.Web_Request (new Web_RegistPushToken (null), false);
		
		
		// The integer Random.Range excludes its maximum, so the suffix is 0, 1 or 2.
		string notificationTextKey = "LocalNotification_"+Random.Range(0,3);
		
		// Cancelling first keeps only one pending notification, set 86400 seconds (24 hours) after
		// each visit.
		SA_Singleton<AndroidNotificationManager>.Instance.CancelAllLocalNotifications();
		SA_Singleton<AndroidNotificationManager>.Instance.ScheduleLocalNotification(HDText.TextManager.instance.GetText("TitleText"), HDText.TextManager.instance.GetText(notificationTextKey), 86400);
		
		// A fixed literal that replaces the label text in every language.
		BackupStartButtonLabel.text = "백업파일로 시작";
	}

	/// <summary>
	/// Uses unscaled time, so the pulse continues when timeScale is 0. Each 1.5 s phase moves the
	/// scale from (1, 1.1) to (1.1, 1) and back; at 0.75 s, percent is 0.5 and the scale is (1.05,
	/// 1.05).
	/// </summary>
	IEnumerator TouchSpriteAnimationStart()
	{
		float lateTime = 0;
		bool isActiveFlag = true;

		ButtonSprite.SetActive(false);
		ButtonCollider.SetActive(false);

		float percent = 0;
		
		while(!DataManager.instance.bSignFlag)
		{
			yield return null;
		}
		ButtonSprite.SetActive(true);
		ButtonCollider.SetActive(true);

		while(true)
		{
			// 누적 시간을 계산
			lateTime += Time.unscaledDeltaTime;
			
			if(isActiveFlag)
			{
				// 경과한 시간을 기간으로 나누어  percent에 대입
				percent = lateTime / 1.5f;
				
				// 스케일을 변경
				ButtonSprite.transform.localScale = new Vector3 (1f+percent*0.1f,1.1f-0.1f*percent,0f);
				
				// 계속 변경하다가 
				if( lateTime >= 1.5f)
				{
					// Snaps to the exact end scale and restarts the timer at 0, dropping the
					// frame's overshoot past 1.5 s.
					isActiveFlag = false;
					lateTime = 0;
					ButtonSprite.transform.localScale = new Vector3 (1.1f,1f,0f);
				}
			}
			else
			{
				
				// 경과한 시간을 기간으로 나누어  percent에 대입
				percent = lateTime / 1.5f;
				
				// 스케일을 변경
				ButtonSprite.transform.localScale = new Vector3 (1.1f-percent*0.1f,1f+0.1f*percent,0f);
				
				// 계속 변경하다가 
				if( lateTime >= 1.5f)
				{
					isActiveFlag = true;
					lateTime = 0;
					ButtonSprite.transform.localScale = new Vector3 (1f,1.1f,0f);
				}
			}

			yield return null;
		}

		
		
	}
	
	// Update is called once per frame
	void Update () {

		if(Application.platform == RuntimePlatform.Android)
		{
			if(Input.GetKeyUp(KeyCode.Escape))
			{
				// While the indicator is shown, the back key is ignored.
				if(Indicator.instance.m_bIndicatorFlag)
					return;
				
				if(PopupManager.instance.AndroidBackKeyPopupCheck() == false)
				{
					// 뒤로갈수 있는 것들 없으면
					// 게임 종료 팝업 출력
					PopupManager.instance.CreatePopup(DefineEnum.PopupType.ExitPopup, DefineEnum.PopupAddType.Overlap);
				}
			}
		}
		
	}

	/// <summary>
	/// Shows the indicator and starts the load by coroutine name, then sets the flag so repeat
	/// touches do nothing.
	/// </summary>
	public void TouchNextScene()
	{
		if(!NextSceneFlag)
		{
			Indicator.instance.SetIndicator(true);
			StartCoroutine ("LoadGameScene");
			NextSceneFlag =true;
		}
	}

	IEnumerator LoadGameScene ()
	{
		// Polls isDone each frame; yielding a plain value waits one frame.
		AsyncOperation sync = SceneManager.LoadSceneAsync ("Main");
		while (!sync.isDone) {
			yield return true;
		}
	}


	/// <summary>
	/// Opens the backup load popup over any popups already shown.
	/// </summary>
	public void BackupFileStart()
	{
		PopupManager.instance.CreatePopup (DefineEnum.PopupType.BackupLoadPopup, DefineEnum.PopupAddType.Overlap);
	}
}
