using UnityEngine;

namespace HDSocial
{
	public class SocialManager : MonoBehaviour
	{
		private static SocialManager _instance = null;

		public static SocialManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.FindObjectOfType<SocialManager>();
					if (_instance == null)
					{
						GameObject go = new GameObject("SocialManager");
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<SocialManager>();
					}
				}
				return _instance;
			}
		}

		public bool m_bLoginFlag;
		public bool ShadowSaveFlag;

		public void Login(DefineEnum.SocialType type) { }
		public void ShowLeaderboard(DefineEnum.SocialType type) { }
		public void ShowAchievement(DefineEnum.SocialType type) { }
		public void ActionNewGameSaveRequest() { }
		public void GooglePlayDataLoad() { }
	}
}
