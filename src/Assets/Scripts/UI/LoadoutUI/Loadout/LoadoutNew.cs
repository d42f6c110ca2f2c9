/*
 * Tracks one LoadoutItem for each item button that registers through AddItem. Selecting an item
 * fades its highlight in and the others out over the following frames, and shows its info and
 * preview. It then tries to buy the item when it isn't owned, equips it once owned, and refreshes
 * the price and equipped marks on every button. Equipped choices are kept in Prefs as SKUs, and
 * UpdateItem compares each button's SKU against them.
 */
using System.Collections.Generic;
using SIS;
using UnityEngine;
using UnityEngine.UI;

// Keeps the loadout's item buttons, selects, buys and equips items
[RequireComponent (typeof (LoadoutView))]
public class LoadoutNew : MonoBehaviour
{
	public LoadoutInfo loadoutInfo;
	public float selectionFadeSpeed = 10f;

	protected LoadoutView loadoutView;
	protected List<LoadoutItem> loadoutItems = new List<LoadoutItem>();

	protected void Awake ()
	{
		loadoutView = GetComponent<LoadoutView> ();
	}

	protected void Update ()
	{
		// Each frame the alpha covers a fraction deltaTime × selectionFadeSpeed of the remaining
		// gap, e.g. about a sixth at 60 frames per second, so it eases toward the target.
		for (int i = 0; i < loadoutItems.Count; i++)
			loadoutItems [i].selection.alpha = Mathf.Lerp (loadoutItems [i].selection.alpha, loadoutItems [i].targetAlpha, Time.deltaTime * selectionFadeSpeed);
	}

	public void AddItem (Item _item, Image _itemIcon, GameObject _equippedIcon, CanvasGroup _selection, Text _priceText, Image _coinIcon)
	{
		LoadoutItem loadoutItem = new LoadoutItem (_item, _itemIcon, _equippedIcon, _selection, _priceText, _coinIcon);
		loadoutItems.Add (loadoutItem);
		UpdateItem (loadoutItem);
	}

	public void SelectItem (Item _item)
	{
		for (int i = 0; i < loadoutItems.Count; i++)
			loadoutItems [i].targetAlpha = loadoutItems [i].item == _item ? 1f : 0f;

		loadoutInfo.UpdateItemInfo (_item);
		if (_item.type == Item.Type.weapon)
			loadoutView.UpdateWeapon (_item);
		else
			loadoutView.UpdateSkin (_item);

		//Buy it with its currency if it isn't owned yet
		if (!DBManager.isPurchased (_item.SKU))
			IAPManager.PurchaseProduct (_item.SKU);

		// Ownership is checked again so that an item owned after the purchase call is equipped at
		// once; one that is still not owned stays unequipped.
		if (DBManager.isPurchased (_item.SKU))
			Equip (_item);

		for (int i = 0; i < loadoutItems.Count; i++)
			UpdateItem (loadoutItems [i]);
	}

	public void SelectEquippedWeapon ()
	{
		SelectEquipped (LoadoutList.weapon_equipped_key, "weapon_pharah");
	}

	public void SelectEquippedSkin ()
	{
		SelectEquipped (LoadoutList.skin_equipped_string_key, "skin_default");
	}

	protected void SelectEquipped (string _key, string _defaultSku)
	{
		string sku = Prefs.GetString (_key);
		// An empty stored SKU, as on a first start, falls back to the default item.
		if (string.IsNullOrEmpty (sku))
			sku = _defaultSku;

		// A SKU that is not found in Inventory.items selects nothing.
		foreach (Item item in Inventory.items) {
			if (item.SKU == sku) {
				SelectItem (item);
				return;
			}
		}
	}

	protected void Equip (Item _item)
	{
		if (_item.type == Item.Type.weapon) {
			Prefs.SetString (LoadoutList.weapon_equipped_key, _item.SKU);
		} else {
			// Skins are stored both as their index and as their SKU.
			Prefs.SetInt (LoadoutList.skin_equipped_int_key, _item.skin.index);
			Prefs.SetString (LoadoutList.skin_equipped_string_key, _item.SKU);
		}
	}

	protected void UpdateItem (LoadoutItem _loadoutItem)
	{
		string sku = _loadoutItem.item.SKU;
		bool owned = DBManager.isPurchased (sku);

		_loadoutItem.priceText.text = _loadoutItem.item.virtualPrice.ToString ();
		_loadoutItem.priceText.enabled = !owned;
		_loadoutItem.coinIcon.enabled = !owned;
		// A button is marked equipped when its SKU matches either the equipped weapon or the
		// equipped skin.
		_loadoutItem.equippedIcon.SetActive (sku == Prefs.GetString (LoadoutList.weapon_equipped_key) || sku == Prefs.GetString (LoadoutList.skin_equipped_string_key));
	}
}
