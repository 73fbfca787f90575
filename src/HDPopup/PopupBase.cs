using UnityEngine;
using System.Collections;

namespace HDPopup
{
	/// <summary>
	/// Base of every popup PopupManager drives. The Unity messages call the *Popup hooks; appearing and
	/// disappearing play on the popup's TweenScale in real time, so they also run while the game is paused.
	/// </summary>
	public abstract class PopupBase : MonoBehaviour
	{
		public DefineEnum.PopupType ePopupType;

		protected GameObject m_MeObject;
		protected TweenPosition m_TweenPosition;
		protected TweenRotation m_TweenRotation;
		protected TweenScale m_TweenScale;
		protected TweenAlpha m_TweenAlpha;
		protected UIPanel m_Panel;
		public GameObject BackgroundObject;

		public bool m_bKeepCompleteFlag;
		public bool m_bDeletePossibleFlag;
		public bool m_bShowInit;
		public bool m_bSettingComplete;
		public int PopupCreateNumber;

		private DefineEnum.PopupAnimationType m_eAppearType;
		private bool m_bClosing;

		const float AnimationTime = 0.2f;

		protected abstract void InitializePopup();
		protected virtual void StartPopup() { }
		protected virtual void EnablePopup() { }
		protected virtual void DisablePopup() { }
		protected virtual void UpdatePopup() { }
		protected virtual void LateUpdatePopup() { }

		void Start() { StartPopup(); }
		void OnEnable() { EnablePopup(); }
		void OnDisable() { DisablePopup(); }
		void LateUpdate() { LateUpdatePopup(); }

		void Update()
		{
			// A popup kept under a Push shows again once the popup above it is deleted.
			if (m_bKeepCompleteFlag && !m_bShowInit)
			{
				m_bKeepCompleteFlag = false;
				StartCoroutine(PlayAnimation(true));
			}
			UpdatePopup();
		}

		protected void SetAppearAnimationType(DefineEnum.PopupAnimationType type)
		{
			m_eAppearType = type;
		}

		/// <summary>
		/// Finds the tweens the appear animation plays on and puts the popup at its start size.
		/// </summary>
		public void PopupAnimationTypeSetting()
		{
			if (m_TweenScale == null)
				m_TweenScale = GetComponentInChildren<TweenScale>();
			if (m_TweenScale == null)
				m_TweenScale = gameObject.AddComponent<TweenScale>();
			m_TweenScale.enabled = false;
			m_TweenScale.transform.localScale = Vector3.zero;
		}

		public void CreateInitialize()
		{
			InitializePopup();
			StartCoroutine(PlayAnimation(true));
		}

		/// <summary>
		/// Scale2 grows the popup from half size to full size.
		/// </summary>
		IEnumerator PlayAnimation(bool appear)
		{
			switch (m_eAppearType)
			{
			case DefineEnum.PopupAnimationType.Scale2:
				m_TweenScale.from = new Vector3(0.5f, 0.5f, 1f);
				m_TweenScale.to = Vector3.one;
				break;
			}
			m_TweenScale.duration = AnimationTime;
			m_TweenScale.Play(appear);
			float start = Time.realtimeSinceStartup;
			while (Time.realtimeSinceStartup - start < AnimationTime)
				yield return null;
			m_TweenScale.transform.localScale = appear ? Vector3.one : Vector3.zero;
			if (appear)
				m_bShowInit = true;
		}

		public virtual void ClosePopup()
		{
			if (m_bClosing)
				return;
			m_bClosing = true;
			StartCoroutine(CloseAnimation());
		}

		IEnumerator CloseAnimation()
		{
			PopupManager.instance.DeleteBackgroundAnimation();
			yield return StartCoroutine(PlayAnimation(false));
			PopupManager.instance.DeletePopup(gameObject);
		}

		/// <summary>
		/// Plays the disappear animation for a popup opened above this one: true marks it ready to be
		/// deleted, false keeps it hidden under the new one.
		/// </summary>
		public void KeepAndDeletePopup(bool deleteFlag)
		{
			StartCoroutine(KeepAndDelete(deleteFlag));
		}

		IEnumerator KeepAndDelete(bool deleteFlag)
		{
			yield return StartCoroutine(PlayAnimation(false));
			if (deleteFlag)
				m_bDeletePossibleFlag = true;
			else
				m_bKeepCompleteFlag = true;
		}
	}
}
