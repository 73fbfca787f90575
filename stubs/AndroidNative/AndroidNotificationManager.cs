// Stands in for Stan's Android Native AndroidNotificationManager: scheduled local notifications are kept in a list and printed.
using System.Collections.Generic;
using UnityEngine;

public class AndroidNotificationManager : SA_Singleton<AndroidNotificationManager>
{
	public class Notification { public int id, seconds; public string title, message; }

	// Notifications scheduled and not cancelled.
	public readonly List<Notification> Scheduled = new List<Notification>();
	int m_LastId;

	public void CancelAllLocalNotifications()
	{
		Scheduled.Clear();
		Debug.Log("[Notification] all cancelled");
	}

	public int ScheduleLocalNotification(string title, string message, int seconds)
	{
		Notification n = new Notification { id = ++m_LastId, title = title, message = message, seconds = seconds };
		Scheduled.Add(n);
		Debug.Log("[Notification] #" + n.id + " in " + seconds + "s: " + title + " / " + message);
		return n.id;
	}
}
