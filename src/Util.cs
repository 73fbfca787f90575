using UnityEngine;
using System;
using System.IO;

/// <summary>
/// Shared helpers. Positions come in three spaces: "user" (the 720x1280 design screen, origin bottom
/// left), NGUI (pixels from the screen centre) and Unity (world units, 640 pixels to the unit, origin at
/// the screen centre, as NGUI's UIRoot scales a 1280 pixel high screen to 2 units).
/// </summary>
public class Util : MonoBehaviour
{
	private static Util _instance = null;

	public static Util instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<Util>();
				if (_instance == null)
				{
					GameObject go = new GameObject("Util");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<Util>();
				}
			}
			return _instance;
		}
	}

	const float UserWidth = 720f;
	const float UserHeight = 1280f;
	const float PixelPerUnit = 640f;

	// How much wider the screen is than the 720x1280 design, for widths set in pixels.
	public float FixedRatio = 1f;

	void Awake()
	{
		FixedRatio = ((float)Screen.width / Screen.height) / (UserWidth / UserHeight);
	}

	public Vector3 UserToNguiPosition(Vector3 v)
	{
		return new Vector3(v.x - UserWidth / 2f, v.y - UserHeight / 2f, v.z);
	}

	public Vector3 UserToUnityPosition(Vector3 v)
	{
		return new Vector3((v.x - UserWidth / 2f) / PixelPerUnit, (v.y - UserHeight / 2f) / PixelPerUnit, v.z);
	}

	public Vector3 UnityToUserPosition(Vector3 v)
	{
		return new Vector3(v.x * PixelPerUnit + UserWidth / 2f, v.y * PixelPerUnit + UserHeight / 2f, v.z);
	}

	// Unity world position to an NGUI position.
	public Vector3 UbpToUsp(Vector3 v)
	{
		return new Vector3(v.x * PixelPerUnit, v.y * PixelPerUnit, v.z);
	}

	public double GetTimePercent(DateTime startTime, float duration)
	{
		return LHUtill.GetInstance().GetTimePercent(startTime, duration);
	}

	/// <summary>
	/// The base whose power over the 60 steps of a move reaches the distance (x times over).
	/// </summary>
	public float getAccelRate(float distance, int x)
	{
		return (float)Math.Pow(distance * x, 1.0 / 60.0);
	}

	public string GetUniqueID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public bool ExistsFileData(string fileName)
	{
		return LHUtill.GetInstance().ExistsFileData(fileName);
	}

	public bool ExistsFileDataToDataPath(string fileName)
	{
		return File.Exists(Application.persistentDataPath + "/" + fileName);
	}

	public void CopyFileEx(string src, string dst)
	{
		File.Copy(src, dst, true);
	}

	public void LoadLanguageData()
	{
		DataManager.instance.m_eCountryCode = (DefineEnum.HDCountryCode)PlayerPrefs.GetInt("CountryCode", (int)DefineEnum.HDCountryCode.NONE);
	}

	public void SaveLanguageData()
	{
		PlayerPrefs.SetInt("CountryCode", (int)DataManager.instance.m_eCountryCode);
		PlayerPrefs.Save();
	}

	public bool isObjectInScreen(GameObject obj)
	{
		Vector3 pos = obj.transform.position;
		return Math.Abs(pos.x) <= UserWidth / 2f / PixelPerUnit && Math.Abs(pos.y) <= UserHeight / 2f / PixelPerUnit;
	}

	public void PlaySpineAnimation(SkeletonAnimation ani, string name, bool loop)
	{
		if (ani == null)
			return;
		ani.state.SetAnimation(0, name, loop);
	}
}
