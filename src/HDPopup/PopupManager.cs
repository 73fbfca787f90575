/*
 * Keeps a stack of open popups, loads each popup prefab from Resources by its type, parents it
 * under a scene object and gives it a rising render queue and panel depth so that later popups
 * draw above earlier ones. CreatePopup and CreateTextPopup share one path: a busy flag turns away
 * a second create until the current popup has been added, the dimming background fades in when the
 * list is empty, and the add type decides whether the new popup stacks at once, waits for the top
 * popup to step aside, or replaces it. Each removal undoes one depth step. PopupSetting must run
 * before any create, because every create uses the parent, touch blocker and background that it
 * finds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace HDPopup
{
	public class PopupManager : MonoBehaviour
	{
		/// <summary>
		/// Backing field for the lazily found singleton; it stays null until instance is first
		/// read.
		/// </summary>
		private static PopupManager _instance = null;

		/// <summary>
		/// Returns a PopupManager already in the scene if there is one; otherwise it creates an
		/// object that survives scene loads and adds this component to it, which runs Awake so the
		/// list exists before the caller gets the instance.
		/// </summary>
		public static PopupManager instance {
			get {
				if (_instance == null) {
					_instance = GameObject.FindObjectOfType<PopupManager> ();
					if (_instance == null) {
						GameObject popupManager = new GameObject ("PopupManager");
						DontDestroyOnLoad (popupManager);

						_instance = popupManager.AddComponent<PopupManager> ();
					}
				}
				return _instance;
			}
		}

		public GameObject PopupParent;
		public UISprite Bakcground;

		/// <summary>
		/// Counts the popups added since the last reset, and each added popup gets the current
		/// value as its PopupCreateNumber; deletions do not lower it.
		/// </summary>
		public int PopupCreateTotalNumber = 0;
		/// <summary>
		/// Next startingRenderQueue to hand out. It rises by 50 for each added popup and falls by
		/// 50 for each removal: the first popup gets 3501, the second 3551.
		/// </summary>
		public int PanelDepth = 3501;
		/// <summary>
		/// Next UIPanel depth, stepped by 3 the same way: the first popup gets 15, the second 18.
		/// </summary>
		public int PopupCreateTotalPanelDepthNumber = 15;

		public GameObject TouchBlockingObject;

		/// <summary>
		/// Open popups in order of addition; the last entry is the top popup that Push, PrevDelete
		/// and the back key act on.
		/// </summary>
		List<GameObject> PopupList;

		/// <summary>
		/// Set while a create is in progress and cleared by AddPopupObject or DeletePopup; while it
		/// is set, both create methods return at once.
		/// </summary>
		public bool PopupUseTouchImpossible = false;

		private string PopupPath;

		/// <summary>
		/// PopupReset sets this back to None, and nothing else in this class reads it.
		/// </summary>
		public DefineEnum.EquipmentBuyPaymentType eEquipmentBuymethod = DefineEnum.EquipmentBuyPaymentType.None;

		void Awake ()
		{
			// The list has to exist before PopupReset runs, because PopupReset clears it.
			PopupList = new List<GameObject> ();

			PopupReset ();
		}

		// Use this for initialization
		void Start ()
		{

		}

		/// <summary>
		/// Returns the counters to their starting values and empties the list without destroying
		/// the listed objects; it leaves the background and the touch blocker as they are.
		/// </summary>
		public void PopupReset ()
		{
			PopupCreateTotalNumber = 0;
			PopupCreateTotalPanelDepthNumber = 15;
			PanelDepth = 3501;
			eEquipmentBuymethod = DefineEnum.EquipmentBuyPaymentType.None;
			PopupList.Clear ();
		}

		/// <summary>
		/// Finds the scene objects by name. The background alpha starts at 0 so that the first
		/// fade-in begins from clear.
		/// </summary>
		public void PopupSetting ()
		{
			PopupParent = GameObject.Find ("PopupParent");
			TouchBlockingObject = GameObject.Find ("TouchBlocking");
			Bakcground = GameObject.Find ("PopupBackground").GetComponent<UISprite> ();
			Bakcground.alpha = 0;

			TouchBlockingObject.SetActive (false);
		}

		/// <summary>
		/// Returns the new popup, or null when another create is still in progress. With Push or
		/// PrevDelete the object comes back before a coroutine has parented and listed it.
		/// </summary>
		public GameObject CreatePopup (DefineEnum.PopupType type, DefineEnum.PopupAddType AddType = DefineEnum.PopupAddType.Overlap)
		{
			if (PopupUseTouchImpossible) {
				return null;
			}
			// Turns away further creates until AddPopupObject clears the flag, which for Push and
			// PrevDelete can be frames later.
			PopupUseTouchImpossible = true;

			// The background fades in only for the first popup; later popups share the same dimmed
			// backdrop.
			if (PopupList.Count == 0) {
				StartCoroutine (BackgroundAction (true));
			}

			switch (type) {
				case DefineEnum.PopupType.ExitPopup:
					PopupPath = "Prefab/Popup/ExitPopup";
					break;
				case DefineEnum.PopupType.TreasurePopup:
					PopupPath = "Prefab/Popup/TreasurePopup";
					break;
				case DefineEnum.PopupType.PreferencesPopup:
					PopupPath = "Prefab/Popup/PreferencesPopup";
					break;
				case DefineEnum.PopupType.PreferencesPopup2:
					PopupPath = "Prefab/Popup/PreferencesPopup2";
					break;
				case DefineEnum.PopupType.BuffAdPopup:
					PopupPath = "Prefab/Popup/BuffAdPopup";
					break;
				case DefineEnum.PopupType.FairyChangePopup:
					PopupPath = "Prefab/Popup/FairyChangePopup";
					break;
				case DefineEnum.PopupType.StoryPopup:
					PopupPath = "Prefab/Popup/StoryPopup";
					break;
				case DefineEnum.PopupType.ReviewPopup:
					PopupPath = "Prefab/Popup/ReviewPopup";
					break;
				case DefineEnum.PopupType.EmailSendPopup:
					PopupPath = "Prefab/Popup/EmailSendPopup";
					break;
				case DefineEnum.PopupType.PlayRewardPopup:
					PopupPath = "Prefab/Popup/PlayRewardPopup";
					break;
				case DefineEnum.PopupType.GotoStorePopup:
					PopupPath = "Prefab/Popup/GotoStorePopup";
					break;
				case DefineEnum.PopupType.EquipAdPopup:
					PopupPath = "Prefab/Popup/EquipAdPopup";
					break;
				case DefineEnum.PopupType.CouponPopup:
					PopupPath = "Prefab/Popup/CouponPopup";
					break;
				case DefineEnum.PopupType.CheetPopup:
					PopupPath = "Prefab/Popup/CheetPopup";
					break;
				case DefineEnum.PopupType.EquipmentMaterialPopup:
					PopupPath = "Prefab/Popup/EquipmentMaterialPopup";
					break;
				case DefineEnum.PopupType.HudleRewardPopup:
					PopupPath = "Prefab/Popup/HudleRewardPopup";
					break;
				case DefineEnum.PopupType.PackagePopup:
					PopupPath = "Prefab/Popup/PackagePopup";
					break;
				case DefineEnum.PopupType.GoldBuyPopup:
					PopupPath = "Prefab/Popup/GoldBuyPopup";
					break;
				case DefineEnum.PopupType.SaveDataPopup:
					PopupPath = "Prefab/Popup/SaveDataPopup";
					break;
				case DefineEnum.PopupType.AppUpdatePopup:
					PopupPath = "Prefab/Popup/AppUpdatePopup";
					break;
				case DefineEnum.PopupType.ContinuePopup:
					PopupPath = "Prefab/Popup/ContinuePopup";
					break;
				case DefineEnum.PopupType.CouponTextPopup:
					PopupPath = "Prefab/Popup/CouponTextPopup";
					break;
				case DefineEnum.PopupType.BackupLoadPopup:
					PopupPath = "Prefab/Popup/BackupLoadPopup";
					break;
				case DefineEnum.PopupType.LanguagePopup:
					PopupPath = "Prefab/Popup/LanguagePopup";
					break;
			}

			GameObject popupObject = Instantiate (Resources.Load (PopupPath), new Vector3 (0, 0, 800), transform.rotation) as GameObject;
			// Storing the type lets DeleteSelectPopup find popups of this kind later.
			popupObject.GetComponent<PopupBase> ().ePopupType = type;
			switch (AddType) {
				case DefineEnum.PopupAddType.Overlap:
					AddPopupObject (popupObject);
					break;
				// PrevDelete closes the top popup and adds the new one after the old one is gone;
				// on an empty list it acts like Overlap.
				case DefineEnum.PopupAddType.PrevDelete:
					if (PopupList.Count != 0) {
						StartCoroutine (DeleteAfterCreatePopup (PopupList [PopupList.Count - 1], popupObject));
					} else {
						AddPopupObject (popupObject);
					}
					break;
				// Push asks the top popup to step aside but keeps it listed, then adds the new
				// popup once the old one reports that it is done.
				case DefineEnum.PopupAddType.Push:
					if (PopupList.Count != 0) {
						StartCoroutine (KeepAfterCreatePopup (PopupList [PopupList.Count - 1], popupObject));
					} else {
						AddPopupObject (popupObject);
					}

					break;
			}
			// The touch blocker goes on as soon as a popup is requested and off only when
			// DeletePopup empties the list.
			TouchBlockingObject.SetActive (true);

			return popupObject;
		}

		/// <summary>
		/// Fades the alpha between 0 and 0.7 over 0.25 seconds of real time, so the fade still runs
		/// when Time.timeScale is 0. For example, 0.1 s into a fade-in the alpha is 0.7 × 0.1 /
		/// 0.25 = 0.28. The assignments after the loop snap the alpha to its exact end value,
		/// because the last frame may stop short of it.
		/// </summary>
		IEnumerator BackgroundAction (bool isActive)
		{
			float time = Time.realtimeSinceStartup;
			// The sprite is activated in both directions, so a fade-out is visible while it runs.
			Bakcground.gameObject.SetActive (true);
			while (Time.realtimeSinceStartup - time < 0.25f) {
				if (isActive) {
					Bakcground.alpha = 0.7f * ((Time.realtimeSinceStartup - time) / 0.25f);
				} else {
					Bakcground.alpha = 0.7f - 0.7f * ((Time.realtimeSinceStartup - time) / 0.25f);
				}
				yield return null;
			}
			if (isActive) {
				Bakcground.alpha = 0.7f;
			} else {
				Bakcground.alpha = 0;
			}
		}

		/// <summary>
		/// Follows the same path as CreatePopup but always loads the text popup prefab, writes the
		/// given text into its label and returns nothing; it does not set ePopupType.
		/// </summary>
		public void CreateTextPopup (string Text, DefineEnum.PopupAddType AddType = DefineEnum.PopupAddType.Overlap)
		{
			if (PopupUseTouchImpossible) {
				return;
			}
			PopupUseTouchImpossible = true;

			if (PopupList.Count == 0) {
				StartCoroutine (BackgroundAction (true));
			}

			GameObject popupObject = Instantiate (Resources.Load ("Prefab/Popup/TextPopup"), new Vector3 (0, 0, 800), transform.rotation) as GameObject;

			popupObject.GetComponent<TextPopup> ().TextLabel.text = Text;

			switch (AddType) {
				case DefineEnum.PopupAddType.Overlap:
					AddPopupObject (popupObject);
					break;
				case DefineEnum.PopupAddType.PrevDelete:
					if (PopupList.Count != 0) {
						StartCoroutine (DeleteAfterCreatePopup (PopupList [PopupList.Count - 1], popupObject));
					} else {
						AddPopupObject (popupObject);
					}
					break;
				case DefineEnum.PopupAddType.Push:
					if (PopupList.Count != 0) {
						StartCoroutine (KeepAfterCreatePopup (PopupList [PopupList.Count - 1], popupObject));
					} else {
						AddPopupObject (popupObject);
					}
					break;
			}
			TouchBlockingObject.SetActive (true);
		}

		/// <summary>
		/// Asks the previous popup to keep itself rather than delete, polls each frame until it
		/// sets m_bKeepCompleteFlag, then adds the new popup above it. The previous popup stays
		/// listed and keeps its depths.
		/// </summary>
		IEnumerator KeepAfterCreatePopup (GameObject PrevObject, GameObject createObject)
		{
			PrevObject.GetComponent<PopupBase> ().KeepAndDeletePopup (false);
			while (!PrevObject.GetComponent<PopupBase> ().m_bKeepCompleteFlag) {
				yield return null;
			}
			AddPopupObject (createObject);
		}

		/// <summary>
		/// The previous popup must leave the list, with its depth steps undone, before
		/// AddPopupObject runs, so the new one becomes the top entry at its depths.
		/// </summary>
		IEnumerator DeleteAfterCreatePopup (GameObject PrevObject, GameObject createObject)
		{
			PrevObject.GetComponent<PopupBase> ().KeepAndDeletePopup (true);
			// Polls once per frame; until the flag is set, the new popup stays out of the list and
			// creates stay blocked.
			while (!PrevObject.GetComponent<PopupBase> ().m_bDeletePossibleFlag) {
				yield return null;
			}
			PopupList.Remove (PrevObject);
			Destroy (PrevObject);
			// Undoes the removed popup's depth step so that the replacement reuses its values. For
			// example, with one popup open at 3501, the counter goes from 3551 back to 3501 and
			// the replacement gets 3501.
			PanelDepth -= 50;
			PopupCreateTotalPanelDepthNumber -= 3;
			AddPopupObject (createObject);
		}

		/// <summary>
		/// Asks every listed popup to close itself. The background fades out only if exactly one
		/// popup is listed at this point, and the alpha is then set to 0 right away.
		/// </summary>
		public void CloseAllPopup ()
		{
			for (int i = 0; i < PopupList.Count; i++) {
				PopupList [i].GetComponent<PopupBase> ().ClosePopup ();
			}
			DeleteBackgroundAnimation ();
			Bakcground.alpha = 0;
		}

		/// <summary>
		/// Takes the popup out of the list and destroys it. Each call undoes one depth step and
		/// clears the create block.
		/// </summary>
		public void DeletePopup (GameObject gameObject)
		{
			PopupList.Remove (gameObject);
			Destroy (gameObject);
			if (PopupList.Count == 0) {
				TouchBlockingObject.SetActive (false);
			} else {
				// If the popup now on top had been kept aside by Push, its m_bShowInit is cleared.
				if (PopupList [PopupList.Count - 1].GetComponent<PopupBase> ().m_bKeepCompleteFlag) {
					PopupList [PopupList.Count - 1].GetComponent<PopupBase> ().m_bShowInit = false;
				}
			}

			PanelDepth -= 50;
			PopupCreateTotalPanelDepthNumber -= 3;
			PopupUseTouchImpossible = false;
		}

		/// <summary>
		/// Closes every listed popup whose type matches; if none match, nothing happens.
		/// </summary>
		public void DeleteSelectPopup (DefineEnum.PopupType ePopupType)
		{
			for (int i = 0; i < PopupList.Count; i++) {
				if (PopupList [i].GetComponent<PopupBase> ().ePopupType == ePopupType) {
					PopupList [i].GetComponent<PopupBase> ().ClosePopup ();
				}
			}
		}

		/// <summary>
		/// A count of 1 means that only the popup now closing is still listed, so after its removal
		/// none will remain.
		/// </summary>
		public void DeleteBackgroundAnimation ()
		{
			if (PopupList.Count == 1) {
				StartCoroutine (BackgroundAction (false));
			}
		}

		/// <summary>
		/// Parents the popup, gives it the current render queue and panel depth, then advances both
		/// counters and the creation number, lists it, marks setup as complete and clears the
		/// create block before calling CreateInitialize. The third popup, for example, gets queue
		/// 3601 and depth 21.
		/// </summary>
		private void AddPopupObject (GameObject popupObject)
		{
			popupObject.SetActive (true);
			PopupBase popupBase = popupObject.GetComponent<PopupBase> ();
			popupObject.transform.parent = PopupParent.transform;
			// Setting transform.parent keeps the world scale, so the local scale is reset to stop
			// the parent's scale from carrying into the popup.
			popupObject.transform.localScale = Vector3.one;
			popupBase.PopupAnimationTypeSetting ();
			popupBase.PopupCreateNumber = PopupCreateTotalNumber;
			popupObject.GetComponent<UIPanel> ().startingRenderQueue = PanelDepth;
			popupObject.GetComponent<UIPanel> ().depth = PopupCreateTotalPanelDepthNumber;

			PopupCreateTotalNumber++;
			PanelDepth += 50;
			PopupCreateTotalPanelDepthNumber += 3;
			PopupList.Add (popupObject);
			popupBase.m_bSettingComplete = true;
			PopupUseTouchImpossible = false;
			popupBase.CreateInitialize ();
			popupBase.BackgroundObject.SetActive (true);
		}

		/// <summary>
		/// On a back-key press, closes the top popup and returns true; with no popups open it
		/// returns false, so the press can be handled elsewhere.
		/// </summary>
		public bool AndroidBackKeyPopupCheck ()
		{
			if (PopupList.Count != 0) {
				PopupList [PopupList.Count - 1].GetComponent<PopupBase> ().ClosePopup ();
				return true;
			} else {
				return false;
			}
		}

		public int PopupOpenCount ()
		{
			return PopupList.Count;
		}
	}
}
