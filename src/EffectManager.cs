using UnityEngine;
using System.Collections;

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

	// Seconds an effect or a HUD label stays.
	const float EffectTime = 1f;

	private Transform m_HudRoot;

	// HUD labels sit in NGUI pixels, as under NGUI's UIRoot (a pixel is 1/640 of a unit).
	Transform HudRoot
	{
		get
		{
			if (m_HudRoot == null)
			{
				m_HudRoot = new GameObject("HudRoot").transform;
				m_HudRoot.parent = transform;
				m_HudRoot.localScale = Vector3.one / Util.instance.UbpToUsp(Vector3.one).x;
			}
			return m_HudRoot;
		}
	}

	// Spawns the view Prefab/Effect/<type> under parent and removes it after EffectTime.
	GameObject Spawn(DefineEnum.EffectType type, Transform parent)
	{
		GameObject effect = Instantiate(Resources.Load("Prefab/Effect/" + type), Vector3.zero, Quaternion.identity) as GameObject;
		effect.transform.parent = parent;
		StartCoroutine(Remove(effect));
		return effect;
	}

	IEnumerator Remove(GameObject effect)
	{
		yield return new WaitForSeconds(EffectTime);
		Destroy(effect);
	}

	public void PlayEffect(DefineEnum.EffectType type, Vector3 position)
	{
		Spawn(type, transform).transform.localPosition = position;
	}

	// The effect plays at the target.
	public void PlayEffect(DefineEnum.EffectType type, Transform from, Transform to)
	{
		Spawn(type, transform).transform.position = to.position;
	}

	// A label over the target showing value (0: the view's own text); a HudEffectScript label follows it.
	public void HudEffect(DefineEnum.EffectType type, Transform target, int value)
	{
		GameObject hud = Spawn(type, HudRoot);
		hud.transform.localPosition = Util.instance.UbpToUsp(target.position + new Vector3(0, 0.08f, 0));
		if (value != 0)
			hud.GetComponentInChildren<UILabel>().text = value.ToString();
		HudEffectScript follow = hud.GetComponent<HudEffectScript>();
		if (follow != null)
			follow.SetParentObject(target.gameObject);
	}
}
