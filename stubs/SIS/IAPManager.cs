// Stand-in for Simple IAP System's IAPManager and IAPObject: the catalogue is read from Resources/catalogue.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

namespace SIS
{
	public class IAPCurrency
	{
		public string name;
		public int amount;
	}

	public class IAPObject
	{
		public string id;
		public string title;
		public bool isVirtual;
		public List<IAPCurrency> virtualPrice = new List<IAPCurrency>();
		public string realPrice;
		// currency packs (real money): the currency they add, as many as the title says
		public string currency;
	}

	public static class IAPManager
	{
		static List<IAPObject> catalogue;

		internal static List<IAPObject> Catalogue()
		{
			if (catalogue == null)
				catalogue = JsonSerializer.Deserialize<List<IAPObject>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "catalogue.json")), new JsonSerializerOptions { IncludeFields = true });
			return catalogue;
		}

		public static IAPObject GetIAPObject(string id) { return Catalogue().Find(o => o.id == id); }

		// Virtual products are bought with their currencies; real money and "restore" go to the billing service.
		public static void PurchaseProduct(string id)
		{
			IAPObject o = GetIAPObject(id);
			if (o == null || !o.isVirtual) {
				if (Billing.Purchase(id) && o != null) Grant(o);
				return;
			}
			if (DBManager.isPurchased(id)) return;
			foreach (IAPCurrency c in o.virtualPrice)
				if (DBManager.GetFunds(c.name) < c.amount) {
					Debug.Log("Not enough " + c.name + " for " + id);
					return;
				}
			Grant(o);
			foreach (IAPCurrency c in o.virtualPrice) DBManager.IncreaseFunds(c.name, -c.amount);
		}

		static void Grant(IAPObject o)
		{
			if (o.currency != null) DBManager.IncreaseFunds(o.currency, int.Parse(o.title));
			else DBManager.SetToPurchased(o.id);
		}
	}
}
