/*
 * Forwards a product id from a UI button to the shop's purchase call.
 */
using UnityEngine;
using UnityEngine.UI;

public class Store : MonoBehaviour
{
	public void PurchaseProduct (string _sku)
	{
		SIS.IAPManager.PurchaseProduct(_sku);
	}
}
