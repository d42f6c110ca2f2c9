/*
 * Button component for one loadout entry that passes its assigned item to the loadout page when it
 * is clicked.
 */
using SIS;
using UnityEngine;
using UnityEngine.UI;

public class LoadoutItemButton : MonoBehaviour
{
	public LoadoutNew loadout;

	//Item
	[HideInInspector]
	public Item item;

	//Visuals
	public Image itemIcon;
	public GameObject equippedIcon;
	public CanvasGroup selection;
	public Text priceText;
	public Image coinIcon;

	private void Start()
	{
		// item must be assigned before Start runs. Skin icons are snapped onto their anchors with
		// zero offset.
		if (item.type == Item.Type.skin)
			itemIcon.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
	}

	public void SelectItem()
	{
		//Notify loadout page, and which item we selected
		loadout.SelectItem(item);
	}
}
