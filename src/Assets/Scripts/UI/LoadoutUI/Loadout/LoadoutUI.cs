/*
 * Builds the loadout grid once at start. It clones a group template for each category, places a
 * button for each inventory item under its group, and pads every group with placeholder buttons up
 * to itemAmount. Each button's visuals are registered with the LoadoutNew on the same object. The
 * three templates are destroyed after use, so the build cannot run twice. SelectCategory and
 * SelectItemGroup then switch which group is shown and disable the buttons that mark the current
 * choice.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent (typeof (LoadoutNew))]
public class LoadoutUI : MonoBehaviour
{
	private LoadoutNew loadout;

	[Header("Item Groups")]
	public GameObject originalItemGroup;
	public Transform itemGroupContainer;
	/// <summary>
	/// This order fixes the group indices 0 to 3 that BuildItems and SelectCategory hard-code:
	/// projectiles, hitscan, premium, then skins.
	/// </summary>
	private string[] groupsToBuild = {"group_weapon_projectiles", "group_weapon_hitscan", "group_weapon_premium", "group_skin_standard"};
	/// <summary>
	/// Sized 4 to match groupsToBuild; a fifth group name would make BuildItemGroups index past
	/// these arrays.
	/// </summary>
	private GameObject[] builtGroups = new GameObject[4];
	private Transform[] builtGroupsItemContainers = new Transform[4];
	private List<List<Item>> itemGroups = new List<List<Item>>();
	[Header("Item Button")]
	public GameObject itemButtonOriginal;
	[Header("Missing Item Button")]
	public GameObject itemMissingOriginal;
	[Header("Misc")]
	public int itemAmount;
	public Button[] headerButtons;
	public Button[] sidebarButtons;
	// Use this for initialization
	void Start ()
	{
		// Creates one list per container, so itemGroups[i] lines up with
		// builtGroupsItemContainers[i].
		for (int i = 0; i < builtGroupsItemContainers.Length; i++) 
		{
			itemGroups.Add (new List<Item>());
		}

		loadout = GetComponent<LoadoutNew> ();
		BuildItemGroups ();
		BuildItems ();
		SelectCategory (0);
	}

	#region Build Loadout
	void BuildItemGroups ()
	{
		for (int i = 0; i < groupsToBuild.Length; i++) 
		{
			// SetParent keeps the world position by default, so the template's size and anchored
			// position are copied onto the clone afterwards.
			builtGroups [i] = Instantiate (originalItemGroup);
			builtGroups [i].transform.SetParent (itemGroupContainer);
			builtGroups [i].GetComponent<RectTransform> ().sizeDelta = originalItemGroup.GetComponent<RectTransform> ().sizeDelta;
			builtGroups [i].GetComponent<RectTransform> ().anchoredPosition = originalItemGroup.GetComponent<RectTransform> ().anchoredPosition;
			builtGroups [i].name = groupsToBuild [i];
			builtGroupsItemContainers [i] = builtGroups [i].GetComponent<LoadoutItemGroup> ().itemContainer;
		}

		Destroy (originalItemGroup);
	}

	void BuildItems ()
	{
		List<Item> items = Inventory.items;
		for (int i = 0; i < items.Count; i++) 
		{
			// A button is cloned for every item. An item that matches none of the branches below
			// stays unparented, but it is still registered with the loadout.
			GameObject itemGameObject = Instantiate (itemButtonOriginal);
			//Weapons
			if (items [i].type == Item.Type.weapon) 
			{ 
				if (items [i].weapon.type == Weapon.Type.projectile) 
				{
					itemGameObject.transform.SetParent (builtGroupsItemContainers [0]);
					itemGroups [0].Add (items [i]);
				} 
				else if (items [i].weapon.type == Weapon.Type.hitscan) 
				{
					itemGameObject.transform.SetParent (builtGroupsItemContainers [1]);
					itemGroups [1].Add (items [i]);
				} 
				else if (items [i].weapon.type == Weapon.Type.premium) 
				{
					itemGameObject.transform.SetParent (builtGroupsItemContainers [2]);
					itemGroups [2].Add (items [i]);
				}
			}
			//Skins
			else if (items [i].type == Item.Type.skin) 
			{
				itemGameObject.transform.SetParent (builtGroupsItemContainers [3]);
				itemGroups [3].Add (items[i]);
			}
		
			LoadoutItemButton itemButton = itemGameObject.GetComponent<LoadoutItemButton> ();
			itemButton.item = items[i];
			itemButton.itemIcon.sprite = items [i].icon;
			loadout.AddItem (
				items[i],
				itemButton.itemIcon, 
				itemButton.equippedIcon, 
				itemButton.selection, 
				itemButton.priceText, 
				itemButton.coinIcon);
		}

		Destroy (itemButtonOriginal);
		FillItemSlots ();
	}

	void FillItemSlots ()
	{
		for (int i = 0; i < builtGroupsItemContainers.Length; i++) 
		{
			// For example, with itemAmount 8 and 5 buttons in a group, three placeholders are
			// added; a group already at or above itemAmount gets none.
			while (builtGroupsItemContainers [i].childCount < itemAmount) 
			{
				GameObject missingButton = Instantiate (itemMissingOriginal);
				missingButton.transform.SetParent (builtGroupsItemContainers [i]);
			}
		}
		Destroy (itemMissingOriginal);
	}
	#endregion

	public void SelectCategory (int _index)
	{
		for (int i = 0; i < sidebarButtons.Length; i++) 
		{
			sidebarButtons [i].interactable = true;
		}

		for (int i = 0; i < headerButtons.Length; i++) 
		{
			headerButtons [i].gameObject.SetActive (false);
		}

		// Category 0 shows the three weapon headers and opens the projectile group first, while
		// category 1 shows only the skin header and group.
		switch (_index) 
		{
		case 0:
			headerButtons [0].gameObject.SetActive (true);
			headerButtons [1].gameObject.SetActive (true);
			headerButtons [2].gameObject.SetActive (true);
			SelectItemGroup (0);
			loadout.SelectEquippedWeapon ();
			break;
		case 1:
			headerButtons [3].gameObject.SetActive (true);
			SelectItemGroup (3);
			loadout.SelectEquippedWeapon ();
			loadout.SelectEquippedSkin ();
			break;
		}
			

		sidebarButtons [_index].interactable = false;
	}

	public void SelectItemGroup (int _index)
	{
		// headerButtons is indexed with the same i, so it needs at least as many entries as
		// builtGroups (4).
		for (int i = 0; i < builtGroups.Length; i++)
		{
			builtGroups [i].SetActive (false);
			headerButtons [i].interactable = true;
		}

		builtGroups [_index].SetActive (true);
		headerButtons [_index].interactable = false;
	}
}
