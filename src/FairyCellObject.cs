using UnityEngine;
using DefineEnum;

/// <summary>
/// A row of a fairy list on its own label: the fairy's name and whether it is to buy, owned or in use.
/// </summary>
public class FairyCellObject : MonoBehaviour
{
	public FairyType m_eFairyType;
	public int m_nIndex;

	void Start() { CellUpdate(); }

	public void CellUpdate()
	{
		DefineStruct.FairyInfo info = (m_eFairyType == FairyType.Attaker ? DataManager.instance.vAttackerFairyInfo : DataManager.instance.vHealerFairyInfo)[m_nIndex];
		GetComponent<UILabel>().text = DrateLio.TextManager.instance.GetText(info.strName) + " " + info.ePurchaseState;
	}
}
