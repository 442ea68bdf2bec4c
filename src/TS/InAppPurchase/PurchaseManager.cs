using UnityEngine;

namespace TS.InAppPurchase
{
	/// <summary>
	/// Sells the coin packs through the store's billing.
	/// </summary>
	public class PurchaseManager : MonoBehaviour
	{
		public static PurchaseManager Instance;

		// Empty until the store gives its prices.
		public string CURRENCY = string.Empty;
		public string COINS_PACK_01_PRICE = string.Empty;
		public string COINS_PACK_02_PRICE = string.Empty;

		/// <summary>
		/// Set when the purchase pays for a continue.
		/// </summary>
		public bool fromContinue;

		void Awake ()
		{
			Instance = this;
		}

		/// <summary>
		/// "001" gives 500 coins and "002" 5000. Paid or not, the wait screen goes.
		/// </summary>
		public void BuyItem (string id)
		{
			if (InAppBilling.Purchase(id))
			{
				TSCommons.instance.UpdateTotalCoins(id == "001" ? 500 : 5000);
				if (fromContinue)
					TSGameController.s_Instance.UserHasPaidForAContinue();
			}
			TSGameController.s_Instance.RemoveDisableScreen();
		}
	}
}
