using UnityEngine;

public class ItemObject : MonoBehaviour
{
	public void Init(int itemIndex, int monsterIndex) { }
	public void FastGetItem() { }
}
