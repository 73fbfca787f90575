// Stands in for Unity Ads (UnityEngine.Advertisements): no ad network here, so every ad shown is reported watched to the end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		public static void Show(ShowOptions options)
		{
			Debug.Log("[Ad] shown");
			options.resultCallback(ShowResult.Finished);
		}
	}
}
