using UnityEngine;

public class FairyCellObject : MonoBehaviour
{
	public void CellUpdate() { }
}
