using UnityEngine;

public partial class DataManager : MonoBehaviour
{
	void FairyTipTimeReset(DefineEnum.FairyTipType type) { }
}
