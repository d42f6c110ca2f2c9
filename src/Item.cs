/*
 * Holds one catalog entry. The constructor copies its arguments, reads pricing from the IAP object
 * found by SKU, fetches the icon, then registers the item in Inventory.items.
 */
using SIS;
using UnityEngine;

public class Item
{
	public string SKU;
	public string name;
	public string description;
	public Sprite icon;

	public enum Type {weapon, skin};
	public Type type;

	//Virtual Price
	public bool isVirtual;
	public int virtualPrice;
	//Real Price
	public string realPrice;

	//Optional stuff
	public Weapon weapon;
	public Skin skin;

	public Item(string _SKU, string _name, string _description, Type _type, Weapon _weapon, Skin _skin)
	{
		SKU = _SKU;
		name = _name;
		description = _description;
		type = _type;
		weapon = _weapon;
		skin = _skin;

		//Get Base Info
		IAPObject IAPObject = IAPManager.GetIAPObject(SKU);

		if (IAPObject != null)
		{
			isVirtual = IAPObject.isVirtual;

			// Only the amount of the first virtual price entry is kept. If no IAP object matches
			// the SKU, isVirtual stays false and both prices keep their defaults.
			if (isVirtual)
				virtualPrice = IAPObject.virtualPrice[0].amount;
			else
				realPrice = IAPObject.realPrice;
		}

		icon = GetUI.current.ItemIcon(_SKU);

		//Add to inventory
		Inventory.items.Add(this);
	}
}
