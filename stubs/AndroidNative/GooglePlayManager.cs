// Stands in for Stan's Android Native GooglePlayManager: unlocked achievements are recorded and printed.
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
}
