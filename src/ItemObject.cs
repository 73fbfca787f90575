using UnityEngine;
using System.Collections;

/// <summary>
/// A dropped material pops up, lands on its ground and is picked up after a while: the monster's drop
/// count of that material is added.
/// </summary>
public class ItemObject : MonoBehaviour
{
	const float LieTime = 1.5f;

	private int m_nItemIndex;
	private int m_nMonsterIndex;
	private float m_fLieTime;

	public void Init(int itemIndex, int monsterIndex)
	{
		m_nItemIndex = itemIndex;
		m_nMonsterIndex = monsterIndex;
		m_fLieTime = LieTime;
		GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(-0.3f, 0.3f), Random.Range(1f, 1.5f));
		StartCoroutine(GetItem());
	}

	// Picks the item up on the next frame.
	public void FastGetItem()
	{
		m_fLieTime = 0f;
	}

	IEnumerator GetItem()
	{
		for (; m_fLieTime > 0f; m_fLieTime -= Time.deltaTime)
			yield return null;

		DataManager DM = DataManager.instance;
		DM.AddDropItem(m_nItemIndex, DM.vMonsterStat[m_nMonsterIndex].nDropItemCount);
		DM.m_vItemObjectList.Remove(this);
		Destroy(gameObject);
	}
}
