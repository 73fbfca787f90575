/*
 * Declares an enum of notification execution modes and two static Android Java class names.
 */
using UnityEngine;

public class NotificationManager
{

    public enum NotificationExecuteMode
	{
		Inexact,
		Exact,
		ExactAndAllowWhileIdle
	}

	static  string fullClassName = "com.syvezo.gowar.AndroidNotification";
	static  string mainActivityClassName = "com.unity3d.player.UnityPlayerNativeActivity";
	
}
