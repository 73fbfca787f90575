/*
 * Runs the startup logo scene. Start keeps the screen awake, sets the resolution, registers for
 * push messages, and loads text and language data. Once Unity's splash screen is gone, LateUpdate
 * launches the logo animation a single time, and that animation then loads the Title scene
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoManager : MonoBehaviour
{
	public TweenAlpha LogoAlpha;
	public TweenScale LogoScale;

	bool m_bIsLoading;

	void Start()
	{
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Screen.SetResolution(720, 1280, true);

        m_bIsLoading = false;

		SA_Singleton<GoogleCloudMessageService>.Instance.Init();

		SA_Singleton<GoogleCloudMessageService>.Instance.RgisterDevice();

		DataManager.instance.ReadTextData();

        Util.instance.LoadLanguageData();

        HDText.TextManager.instance.TextInitialize();
	}

    void LateUpdate()
    {
        if (Application.isShowingSplashScreen)
            return;

        // The flag keeps the logo coroutine from starting again on later frames.
        if (!m_bIsLoading)
        {
			StartCoroutine(LogoPlay());

			m_bIsLoading = true;
        }
    }

    /// <summary>
    /// The timeline is a 0.5 s wait, a 0.2 s fade and scale in, a 1.5 s hold, a 0.1 s fade out and
    /// a 0.1 s wait. Scene loading therefore starts about 2.1 s after the coroutine begins.
    /// </summary>
    IEnumerator LogoPlay()
    {
		yield return new WaitForSeconds(0.5f);

		LogoAlpha.duration = 0.2f;
		LogoAlpha.Play(true);

		LogoScale.duration = 0.2f;
		LogoScale.Play(true);

		yield return new WaitForSeconds(1.5f);

		LogoAlpha.duration = 0.1f;
		LogoAlpha.Play(false);

		yield return new WaitForSeconds(0.1f);

		StartCoroutine(LoadGameScene());
    }

	IEnumerator LoadGameScene()
	{
		var sync = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Title");

		while (!sync.isDone)
		{
			yield return true;
		}
	}
}
