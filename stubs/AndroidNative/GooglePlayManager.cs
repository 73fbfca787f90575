// Stands in for Stan's Android Native GooglePlayManager: unlocked achievements are recorded and printed; the leaderboard and achievement screens are printed.
using System.Collections.Generic;
using UnityEngine;

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	public readonly List<string> UnlockedAchievements = new List<string>();

	public void UnlockAchievementById(string achievementId)
	{
		UnlockedAchievements.Add(achievementId);
		Debug.Log("[GooglePlay] achievement unlocked " + achievementId);
	}

	public void ShowLeaderBoardsUI() { ShowUI("leaderboards"); }

	public void ShowAchievementsUI() { ShowUI("achievements"); }

	void ShowUI(string ui)
	{
		if (GooglePlayConnection.Instance.IsConnected) Debug.Log("[GooglePlay] " + ui + " shown");
		else Debug.Log("[GooglePlay] " + ui + " not shown: not signed in");
	}
}
