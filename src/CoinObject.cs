using UnityEngine;

public class CoinObject : MonoBehaviour
{
	public float m_fGold;

	public void Init(DefineEnum.CoinGetType type) { }
	public void FastGetCoin() { }
}
