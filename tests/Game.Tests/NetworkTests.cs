using UnityEngine;
using Xunit;

public class NetworkTests : GameTest
{
	[Fact]
	public void J27_PushTokenIsStoredAndRegistered()
	{
		StartServer();
		LoadScene("Logo");
		string token = SA_Singleton<GoogleCloudMessageService>.Instance.registrationId;
		Assert.Equal(token, DataManager.instance.m_strToken);
		Assert.True(DataManager.instance.m_GCMTokenCallbackFlag);
		Player.Step();
		Assert.Equal(token, Server.PushTokens[SystemInfo.deviceUniqueIdentifier]);
		Assert.True(DataManager.instance.bSignFlag);
	}
}
