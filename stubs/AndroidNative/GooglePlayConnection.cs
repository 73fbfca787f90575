// Stands in for Stan's Android Native GooglePlayConnection: Google Play sign-in; Connect connects while the network is reachable.
using UnityEngine;

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;

	public bool IsConnected { get { return State == GPConnectionState.STATE_CONNECTED; } }

	public void Connect()
	{
		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			Debug.Log("[GooglePlay] sign-in failed: no network");
			return;
		}
		State = GPConnectionState.STATE_CONNECTED;
		Debug.Log("[GooglePlay] signed in");
	}
}
