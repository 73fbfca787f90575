using UnityEngine;

public class EffectManager : MonoBehaviour
{
	private static EffectManager _instance = null;

	public static EffectManager instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = GameObject.FindObjectOfType<EffectManager>();
				if (_instance == null)
				{
					GameObject go = new GameObject("EffectManager");
					_instance = go.AddComponent<EffectManager>();
				}
			}
			return _instance;
		}
	}

	public void PlayEffect(DefineEnum.EffectType type, Vector3 position) { }
	public void PlayEffect(DefineEnum.EffectType type, Transform from, Transform to) { }
	public void HudEffect(DefineEnum.EffectType type, Transform target, int value) { }
}
