/*
 * Pairs an Item with the UI references for one entry. targetAlpha is not set by the constructor,
 * so it starts at 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadoutItem
{
	public Item item;

	public Image itemIcon;
	public GameObject equippedIcon;
	public CanvasGroup selection;
	public Text priceText;
	public Image coinIcon;

	public float targetAlpha;

	public LoadoutItem(Item _item, Image _itemIcon, GameObject _equippedIcon, CanvasGroup _selection, Text _priceText, Image _coinIcon)
	{
		item = _item;
		itemIcon = _itemIcon;
		equippedIcon = _equippedIcon;
		selection = _selection;
		priceText = _priceText;
		coinIcon = _coinIcon;
	}
}
