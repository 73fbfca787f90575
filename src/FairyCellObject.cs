using UnityEngine;
using DefineEnum;

/// <summary>
/// A row of a fairy list on its own label: the fairy's name and whether it is to buy, owned or in use. A tap buys or chooses it.
/// </summary>
public class FairyCellObject : MonoBehaviour
{
	public FairyType m_eFairyType;
	public int m_nIndex;

	void Start() { CellUpdate(); }

	public void CellUpdate()
	{
		DefineStruct.FairyInfo info = (m_eFairyType == FairyType.Attaker ? DataManager.instance.vAttackerFairyInfo : DataManager.instance.vHealerFairyInfo)[m_nIndex];
		GetComponent<UILabel>().text = HDText.TextManager.instance.GetText(info.strName) + " " + info.ePurchaseState;
	}

	// A fairy not yet bought is bought for its price in magic stones; a bought one becomes the fairy in use.
	void OnClick()
	{
		DataManager DM = DataManager.instance;
		DefineStruct.FairyInfo info = (m_eFairyType == FairyType.Attaker ? DM.vAttackerFairyInfo : DM.vHealerFairyInfo)[m_nIndex];
		if (info.ePurchaseState != FairyState.Purchase)
			DM.FairyChange(m_eFairyType, m_nIndex);
		else if (DM.m_nMagicStone >= info.nFairyPrice)
		{
			DM.UseMagicStone(info.nFairyPrice);
			DM.FairyBuy(m_eFairyType, m_nIndex);
		}
	}
}
