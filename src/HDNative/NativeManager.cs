/*
 * Lazily finds or creates a persistent NativeManager. Its callback records a push token and then
 * sends the device registration request to the server.
 */
using UnityEngine;



namespace HDNative
{
    public class NativeManager : MonoBehaviour
    {
        private static NativeManager _instance = null;
        
        public static NativeManager instance
        {
            get
            {
                // An existing instance is searched for first; a new object, kept across scene
                // loads, is created only when none is found.
                if (_instance == null)
                {
                    _instance = GameObject.FindObjectOfType<NativeManager>();
                    if (_instance == null)
                    {
                        GameObject go = new GameObject("NativeManager");
                        DontDestroyOnLoad(go);
                        _instance = go.AddComponent<NativeManager>();
                    }
                }

                return _instance;
            }
        }

        public void Start()
        {
        }

        public void GcmTokenCallback(string token)
        {
            // An empty token leaves the stored one unchanged, but the flag is still set and the
            // request still sent, so registration carries whatever token was stored before.
            if (!string.IsNullOrEmpty(token))
            {
                DataManager.instance.m_strToken = token;
            }

            DataManager.instance.m_GCMTokenCallbackFlag = true;
            HDNetwork.NetworkManager.instance.Web_Request(new Web_RegistPushToken(null), false);
        }

    }
}
