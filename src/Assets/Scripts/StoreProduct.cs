/*
 * Fills a store item's price labels and title from the shop's product data once on Start. The
 * optional old-amount label shows a third of the title read as a whole number, so a title of "300"
 * shows "100".
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class StoreProduct : MonoBehaviour
{
	public ObscuredString sku;

	public Text[] priceText;

	public Text amountText;
	
	public Text oldAmountText;
	
	protected void Start ()
	{
		SetProductInfo();
	}
	
	protected void SetProductInfo ()
	{
		SIS.IAPObject _iap = SIS.IAPManager.GetIAPObject(sku);
		foreach (Text txt in priceText) {
			txt.text = _iap.realPrice;
		}
		amountText.text = _iap.title;
		if (oldAmountText != null) {
			oldAmountText.text = (int.Parse(_iap.title) / 3).ToString();
		}
	}
}
