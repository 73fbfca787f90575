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

		const string SaveName = "GameSave";

		public bool m_bLoginFlag;
		// Set by DataManager after the automatic upload that follows a load.
		public bool ShadowSaveFlag;

		void Awake()
		{
			SA_Singleton<GooglePlaySavedGamesManager>.Instance.ActionGameSaveLoaded += OnGameSaveLoaded;
		}

		public void Login(DefineEnum.SocialType type)
		{
			SA_Singleton<GooglePlayConnection>.Instance.Connect();
			m_bLoginFlag = SA_Singleton<GooglePlayConnection>.Instance.IsConnected;
		}

		public void ShowLeaderboard(DefineEnum.SocialType type)
		{
			SA_Singleton<GooglePlayManager>.Instance.ShowLeaderBoardsUI();
		}

		public void ShowAchievement(DefineEnum.SocialType type)
		{
			SA_Singleton<GooglePlayManager>.Instance.ShowAchievementsUI();
		}

		// Uploads the current state in the layout the CSD cloud reader reads. Without a local save (a new install) nothing is
		// uploaded: ReadDataFile asks for an upload after every load, which would replace the cloud save with a new game.
		public void ActionNewGameSaveRequest()
		{
			if (!Util.instance.ExistsFileDataToDataPath("SuperSaveData.Data"))
				return;
			SA_Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(SaveName, DataManager.instance.GetSaveData(true));
		}

		public void GooglePlayDataLoad()
		{
			SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadSnapshot(SaveName);
		}

		// Restores the cloud save, runs the initialisers that derive state from it, restarts the wave and refreshes the lists in the Main scene
		// and saves locally.
		void OnGameSaveLoaded(byte[] data)
		{
			if (data == null)
				return;

			DataManager dm = DataManager.instance;
			dm.ReadGoogleSaveDataFile(DefineEnum.GoogleCloudDataType.CSD, data);
			dm.AchievementInitialize();
			dm.SetStoryGoldBonus();
			dm.SetSkillInitialize();
			dm.PlayRewardInitialize();
			if (dm.GM != null)
			{
				dm.FairyAbilityInitialize();
				dm.EquipmentInitialize();
				dm.GoGameWave(dm.m_nNowWave);
				ListManager lists = ListManager.GetInstance();
				lists.UpgradeAllCell(DefineEnum.ListViewType.CharacterStatTab);
				lists.UpgradeAllCell(DefineEnum.ListViewType.SkillUnlockCheck);
				lists.UpgradeAllCell(DefineEnum.ListViewType.EquipmentItemRefresh);
				lists.UpgradeAllCellAchievement(DefineEnum.ListViewType.AchievementRefresh, DefineEnum.AchievementConditionType.MonsterKill);
			}
			dm.SaveDataFile();
		}
	}
}
