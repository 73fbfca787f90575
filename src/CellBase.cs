using UnityEngine;

public class CellBase : MonoBehaviour
{
	public void UpdateData(int type) { }
}
