// Stands in for Stan's Android Native GoogleCloudMessageService: device registration gives a token derived from the device id.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class GoogleCloudMessageService : SA_Singleton<GoogleCloudMessageService>
{
	bool m_Initialized;
	string m_RegistrationId;

	public string registrationId { get { return m_RegistrationId; } }

	public void Init() { m_Initialized = true; }

	public void RgisterDevice()
	{
		if (!m_Initialized) { Debug.LogError("GoogleCloudMessageService: Init was not called"); return; }
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(SystemInfo.deviceUniqueIdentifier));
		m_RegistrationId = "APA91b" + Convert.ToBase64String(hash).TrimEnd('=').Replace('+', '-').Replace('/', '_');
		Debug.Log("[GCM] registered " + m_RegistrationId);
		// As the Android side does with UnitySendMessage: the token goes to the object named NativeManager.
		GameObject native = GameObject.Find("NativeManager");
		if (native != null) native.SendMessage("GcmTokenCallback", m_RegistrationId);
	}
}
