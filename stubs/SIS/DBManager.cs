// Stand-in for Simple IAP System's DBManager: funds per currency and purchased products, kept in PlayerPrefs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SIS
{
	public static class DBManager
	{
		const string fundsKey = "SIS_funds_", purchasedKey = "SIS_purchased";

		public static event Action onCurrencyUpdated;

		public static int GetFunds(string currency) { return PlayerPrefs.GetInt(fundsKey + currency); }

		public static void SetFunds(string currency, int amount)
		{
			PlayerPrefs.SetInt(fundsKey + currency, amount);
			if (onCurrencyUpdated != null) onCurrencyUpdated();
		}

		public static void IncreaseFunds(string currency, int amount) { SetFunds(currency, GetFunds(currency) + amount); }

		// The catalogue's free products are owned from the start.
		public static List<string> GetAllPurchased()
		{
			List<string> ids = new List<string>(PlayerPrefs.GetString(purchasedKey).Split('\n', StringSplitOptions.RemoveEmptyEntries));
			foreach (IAPObject o in IAPManager.Catalogue())
				if (o.isVirtual && o.virtualPrice.TrueForAll(c => c.amount == 0) && !ids.Contains(o.id)) ids.Add(o.id);
			return ids;
		}

		public static bool isPurchased(string id) { return GetAllPurchased().Contains(id); }

		public static void SetToPurchased(string id)
		{
			if (!string.IsNullOrEmpty(id) && !isPurchased(id)) PlayerPrefs.SetString(purchasedKey, PlayerPrefs.GetString(purchasedKey) + id + "\n");
		}
	}
}
