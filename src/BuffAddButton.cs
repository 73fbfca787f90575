using UnityEngine;

/// <summary>
/// A buff's ad offer (GameMain.BuffAddPopup, shown under 30 s in Korea): a tap opens BuffAdPopup for its buff.
/// </summary>
public class BuffAddButton : MonoBehaviour
{
	public DefineEnum.StoreBuffType m_eBuffType;

	void OnClick()
	{
		DataManager.instance.m_eNowBuffType = m_eBuffType;
		HDPopup.PopupManager.instance.CreatePopup(DefineEnum.PopupType.BuffAdPopup);
	}
}
