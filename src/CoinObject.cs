using UnityEngine;
using System.Collections;

/// <summary>
/// A dropped coin pops up, lands on its ground, and after a while flies to the gold counter, where its
/// gold is added: monster gold (None) through AddGold with its bonuses, rewards as they are; a stone coin adds magic stones.
/// </summary>
public class CoinObject : MonoBehaviour
{
	public float m_fGold;

	// Seconds a dropped coin lies (a reward coin only shortly), and its flight to the counter.
	const float LieTime = 1.5f, RewardLieTime = 0.2f, FlyTime = 0.5f;

	private DefineEnum.CoinGetType m_eType;
	private bool m_bMagicStone;
	private float m_fLieTime;

	public void Init(DefineEnum.CoinGetType type, bool magicstone = false)
	{
		m_eType = type;
		m_bMagicStone = magicstone;
		m_fLieTime = type == DefineEnum.CoinGetType.None ? LieTime : RewardLieTime;
		GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(1f, 1.5f));
		StartCoroutine(GetCoin());
	}

	// Sends the coin to the counter now (its flight still takes FlyTime).
	public void FastGetCoin()
	{
		m_fLieTime = 0f;
	}

	IEnumerator GetCoin()
	{
		for (; m_fLieTime > 0f; m_fLieTime -= Time.deltaTime)
			yield return null;

		DataManager DM = DataManager.instance;
		GetComponent<Rigidbody2D>().isKinematic = true;
		Vector3 start = transform.position;
		for (float t = 0f; t < 1f && DM.CountUILabel[0] != null; )
		{
			t = Mathf.Min(1f, t + Time.deltaTime / FlyTime);
			transform.position = start + (DM.CountUILabel[0].transform.position - start) * t;
			yield return null;
		}

		if (m_bMagicStone)
			DM.AddMagicStone((int)m_fGold, false);
		else if (m_eType == DefineEnum.CoinGetType.None)
			DM.AddGold((int)m_fGold);
		else
			DM.StoreAndAchievAddGold((long)m_fGold);
		DM.m_vCoinObjectList.Remove(this);
		Destroy(gameObject);
	}
}
