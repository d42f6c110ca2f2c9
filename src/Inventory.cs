/*
 * Builds the store catalog as static fields: each field constructs an Item, and the Item
 * constructor appends it to the shared items list. The list fills the first time anything touches
 * the Inventory class, because that is when static initializers run. Those initializers run in
 * textual order, so the list is created before any item is built. Each constructor also queries
 * IAPManager and GetUI.current, so both must be ready at that first access.
 */
using System.Collections.Generic;

using SIS;
using UnityEngine;

public class Inventory : MonoBehaviour
{
	/// <summary>
	/// Filled only as a side effect of the Item constructor, in declaration order: weapons 0 to 14,
	/// then skins 0 to 7. Its initializer has to stay above the item fields, or the first Item
	/// would call Add on a null list. It is never cleared, so every later Item construction also
	/// appends.
	/// </summary>
	public static List<Item> items = new List<Item>();

	//Weapons
	protected static Item pharah = new Item("weapon_pharah", "The Classic", "Rocket Launcher", Item.Type.weapon, new Weapon(0, Weapon.Category.primary, Weapon.Type.projectile, Weapon.Body.single, 80, 17, 67, 12), null);
	/// <summary>
	/// The Weapon arguments are index, category, type, body, then the damage, fire rate, reload and
	/// clip size stats. LoadoutInfo divides each stat by 100 to scale its bar, so 80 damage fills
	/// 0.8 of the bar. Each index equals the position of the same name in LoadoutList.weaponNames;
	/// for example, index 9 there is "Uncle Sam".
	/// </summary>
	protected static Item jrm79 = new Item("weapon_jrm79", "Crippler's delight", "Grenade Launcher", Item.Type.weapon, new Weapon(1, Weapon.Category.primary, Weapon.Type.projectile, Weapon.Body.single, 80, 17, 80, 12), null);
	protected static Item m202 = new Item("weapon_m202", "Smear Maker", "Powerful Rocket Launcher", Item.Type.weapon, new Weapon(2, Weapon.Category.primary, Weapon.Type.projectile, Weapon.Body.single, 100, 23, 35, 10), null);

	/// <summary>
	/// Dual-body entries differ from single ones only in the Body value stored on the Weapon; the
	/// stats are independent numbers.
	/// </summary>
	protected static Item m202dual = new Item("weapon_m202dual", "The Decorator", "Dual Rocket Launchers", Item.Type.weapon, new Weapon(3, Weapon.Category.primary, Weapon.Type.projectile, Weapon.Body.dual, 80, 22, 44, 14), null);
	protected static Item m32 = new Item("weapon_m32", "Fast And Painless", "Rapid Greande Launcher", Item.Type.weapon, new Weapon(4, Weapon.Category.primary, Weapon.Type.projectile, Weapon.Body.single, 53, 27, 100, 14), null);
	protected static Item jrm79dual = new Item("weapon_jrm79dual", "Canned Heat", "Dual Grenade Launchers", Item.Type.weapon, new Weapon(5, Weapon.Category.primary, Weapon.Type.projectile, Weapon.Body.dual, 80, 22, 44, 14), null);

	protected static Item m242 = new Item("weapon_m242", "The Mosquito", "Automatic Machinegun", Item.Type.weapon, new Weapon(6, Weapon.Category.primary, Weapon.Type.hitscan, Weapon.Body.single, 35, 50, 67, 24), null);
	protected static Item m242dual = new Item("weapon_m242dual", "Troubleshooter", "Dual Automatic Machineguns", Item.Type.weapon, new Weapon(7, Weapon.Category.primary, Weapon.Type.hitscan, Weapon.Body.dual, 29, 62, 50, 52), null);
	protected static Item m242triple = new Item("weapon_m242triple", "The Equalizer", "Automatic Machinegun", Item.Type.weapon, new Weapon(8, Weapon.Category.primary, Weapon.Type.hitscan, Weapon.Body.single, 29, 67, 40, 50), null);

	protected static Item minigun = new Item("weapon_minigun", "Uncle Sam", "Automatic Gatling Gun", Item.Type.weapon, new Weapon(9, Weapon.Category.primary, Weapon.Type.premium, Weapon.Body.single, 23, 100, 40, 100), null);
	protected static Item minilauncherdual = new Item("weapon_minilauncherdual", "A Day In Paradise", "Dual Rocket Launchers", Item.Type.weapon, new Weapon(10, Weapon.Category.primary, Weapon.Type.premium, Weapon.Body.dual, 53, 40, 44, 24), null);
	protected static Item panzerdual = new Item("weapon_panzerdual", "The Negotiator", "Dual Rocket Launchers", Item.Type.weapon, new Weapon(11, Weapon.Category.primary, Weapon.Type.projectile, Weapon.Body.dual, 53, 33, 53, 19), null);
	protected static Item panzerquad = new Item("weapon_panzerquad", "Quick Negotiations", "Quad Rocket Launchers", Item.Type.weapon, new Weapon(12, Weapon.Category.primary, Weapon.Type.premium, Weapon.Body.dual, 60, 33, 44, 24), null);
	protected static Item spindual = new Item("weapon_spindual", "Spinnin'", "Dual Automatic Machineguns", Item.Type.weapon, new Weapon(13, Weapon.Category.primary, Weapon.Type.hitscan, Weapon.Body.dual, 21, 100, 44, 39), null);
	protected static Item gauss = new Item("weapon_gauss", "Precision is all ", "Automatic Machinegun", Item.Type.weapon, new Weapon(14, Weapon.Category.primary, Weapon.Type.hitscan, Weapon.Body.single, 26, 58, 50, 62), null);

	//Skins
	protected static Item skin_default = new Item("skin_default", "Classic", "Standard Skin", Item.Type.skin, null, new Skin(0, Skin.Type.standard));
	/// <summary>
	/// Skins pass a null weapon and a Skin with its own index, 0 to 7. The first argument, not the
	/// field name, is the SKU used for the IAP and icon lookups, so this entry is looked up as
	/// "skin_evil".
	/// </summary>
	protected static Item skin_dark = new Item("skin_evil", "Evil", "Standard Skin", Item.Type.skin, null, new Skin(1, Skin.Type.standard));
	protected static Item skin_retro = new Item("skin_retro", "Retro", "Standard Skin", Item.Type.skin, null, new Skin(2, Skin.Type.standard));
	protected static Item skin_bluered = new Item("skin_bluered", "Blue And Red", "Standard Skin", Item.Type.skin, null, new Skin(3, Skin.Type.standard));
	protected static Item skin_greyscale = new Item("skin_greyscale", "Greyscale", "Standard Skin", Item.Type.skin, null, new Skin(4, Skin.Type.standard));
	protected static Item skin_amethyst = new Item("skin_amethyst", "Amethyst", "Standard Skin", Item.Type.skin, null, new Skin(5, Skin.Type.standard));
	protected static Item skin_bluegreen = new Item("skin_bluegreen", "Greenish", "Standard Skin", Item.Type.skin, null, new Skin(6, Skin.Type.standard));
	protected static Item skin_icecream = new Item("skin_icecream", "Icecream", "Standard Skin", Item.Type.skin, null, new Skin(7, Skin.Type.standard));
}
