using UnityEngine;

public partial class DataManager : MonoBehaviour
{
	// The player just did what this tip is about: its waiting time starts over, and so does the open time of the tip in turn if it is this one.
	void FairyTipTimeReset(DefineEnum.FairyTipType type)
	{
		FairyTipTime[(int)type] = 0f;
		if (m_nFairyTipOrderIndex == (int)type)
			m_fFiaryTipOpenTime = 0f;
	}
}
