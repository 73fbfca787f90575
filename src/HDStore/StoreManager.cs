/*
 * The instance is found or created on first use; SetPurchaseDelegate then replaces both Purchaser
 * callbacks, so every purchase result clears m_bNowBuyFlag before reaching the popup.
 */
using UnityEngine;

namespace HDStore
{
	/// <summary>
	/// Routes Purchaser's results to the package popup that started the purchase; the purchase ends here, so the indicator drops.
	/// </summary>
	public class StoreManager : MonoBehaviour
	{
		private static StoreManager _instance = null;

		public static StoreManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = GameObject.FindObjectOfType<StoreManager>();
					if (_instance == null)
					{
						GameObject go = new GameObject("StoreManager");
						DontDestroyOnLoad(go);
						_instance = go.AddComponent<StoreManager>();
					}
				}
				return _instance;
			}
		}

		public bool m_bNowBuyFlag;

		public void SetPurchaseDelegate()
		{
			// The popup is captured when this runs, so results go to this PackagePopup, not to one
			// opened later.
			PackagePopup popup = FindObjectOfType<PackagePopup>();
			Purchaser.Instance.PurchaseResult = (product, succeed) =>
			{
				m_bNowBuyFlag = false;
				Indicator.instance.SetIndicator(false);
				popup.PurchaseDelegator(product, succeed);
			};
			// A failure reaches the popup as an unsuccessful purchase; the reason is dropped.
			Purchaser.Instance.PurchaseFailedResult = (product, reason) =>
			{
				m_bNowBuyFlag = false;
				Indicator.instance.SetIndicator(false);
				popup.PurchaseDelegator(product, false);
			};
		}
	}
}
