/*
 * Static constant table of currency names, storage key strings, reward amounts, upgrade
 * percentages, XP thresholds and display text. The fields are plain static values and nothing here
 * reads them. The fifteen entries of weaponNames line up by position with the Weapon.index values
 * set in Inventory.
 */
using UnityEngine;

public class LoadoutList
{
	//Currency
	public static string currency_coins_name = "coins";
	/// <summary>
	/// LoadoutInfo passes these names to DBManager.GetFunds to display balances.
	/// </summary>
	public static string currency_gems_name = "gems";

	//PlayerPrefs
	public static string weapon_equipped_key = "^weapon_equipped^";
	/// <summary>
	/// The equipped skin is stored under two separate keys, one for an int value and one for a
	/// string value.
	/// </summary>
	public static string skin_equipped_int_key = "^skin_equipped_int^";
	public static string skin_equipped_string_key = "^skin_equipped_string^";

	//Ads
	public static string times_menu_loaded_for_ad = "^times_menu_loaded_ad^";
	public static int show_ad_every_x_load = 8;

	//Gems
	public static string rewarded_last_date_key = "^last_date_rewarded^";
	public static string rewarded_watched_today_key = "^rewarded_watched_today^";
	/// <summary>
	/// Per-day cap, paired with the date and count keys above.
	/// </summary>
	public static int rewarded_max_perday = 5;

	//Removed ads purchase
	public static string ads_removed_key = "^ads_removed^";

	//Session began true
	public static string session_not_over_key = "^session_not_over^";

	//Data keys
	public static string menu_count_key = "^startups^";

	//Menu count for review
	public static int menu_count_for_review = 6;

	//Login
	public static string no_automatic_signin_key = "^auto_login^";

	//Upgrades
	public static string upgrade_health_default_key = "^upgrade_health_default^";
	/// <summary>
	/// Each upgrade has a default key here and a separate plain key below.
	/// </summary>
	public static string upgrade_jump_default_key = "^upgrade_jump_default^";
	public static string upgrade_damage_default_key = "^upgrade_damage_default^";
	public static string upgrade_points_default_key = "^upgrade_points_default^";

	public static string upgrade_health_key = "^upgrade_health^";
	public static string upgrade_jump_key = "^upgrade_jump^";
	public static string upgrade_damage_key = "^upgrade_damage^";
	public static string upgrade_points_key = "^upgrade_points^";

	//Upgrade effect
	public static int upgrade_health_amount_percent = 25;
	/// <summary>
	/// Five per-level percentages each; for jump, the entry at position 1 is 0.
	/// </summary>
	public static int[] upgrade_jump_amount_percent = new int[] { 15, 0, 3, 3, 3 };
	public static int[] upgrade_damage_percent = new int[] { 5, 5, 3, 3, 3 };
	public static int upgrade_points_amount_percent = 10;

	//XP & Leveling
	public static string xp_key = "xp";

	/// <summary>
	/// Ascending XP thresholds indexed by level, with 26 entries for levels 0 to 25. An XP total of
	/// 4,700 is at or above entry 3 (4,500) and below entry 4 (9,000).
	/// </summary>
	public static int[] level_xp_required = new int[]
	{
		0, 		//Level 0
		500,	//Level 1
		1500,	//Level 2
		4500,	//Level 3
		9000,	//Level 4
		15000, 	//Level 5
		22500, 	//Level 6
		31000, 	//Level 7
		40500, 	//Level 8
		51000, 	//Level 9
		62500, 	//Level 10
		75000, 	//Level 11
		88500, 	//Level 12
		103000, //Level 13
		118500, //Level 14
		135000, //LEvel 15
		152500, //Level 16
		171000,	//Level 17
		190000,	//Level 18
		209500,	//Level 19
		229500,	//Level 20
		250000,	//Level 21
		271000,	//Level 22
		292500,	//Level 23
		314500,	//Level 24
		336500	//Level 25
	};

	//Gems For Win
	public static int gems_for_ad = 5;
	/// <summary>
	/// Gem and coin amounts are fixed integers awarded per event.
	/// </summary>
	public static int gems_for_win = 2;
	public static int gems_for_review = 40;

	//Coins For Win
	public static int coins_for_match = 2;
	public static int coins_for_win = 1;
	public static int coins_for_level_up = 5;

	//Player name
	public static string player_name_key = "player_name";
	/// <summary>
	/// Fallback name, stored alongside player_name_key.
	/// </summary>
	public static string player_name_default = "RocketsPlayer";

	//Upgrade descriptions
	public static string[] upgradesDescriptions = new string[]
	{
		"Health Upgrade: Every level will give you additional passive health points for the entire match.",
		"Jump Upgrade: Every level will increase jump height by a certain percent. Level 2 and above will unlock double jump.",
		"Damage Upgrade: Every level will increase your damage by the specified percent.",
		"Points Upgrade: Every level will increase XP earned by the specified percent."
	};

	//Weapon names
	public static string[] weaponNames = new string[]
	{
		"The Classic",
		"Crippler's Delight",
		"Smear Maker",
		"The Decorator",
		"Fast And Painless",
		"Canned Heat",
		"The Mosquito",
		"Troubleshooter",
		"The Equalizer",
		"Uncle Sam",
		"A Day In Paradise",
		"The Negotiator",
		"Quick Negotiations",
		"Spinnin'",
		"Precision Is All"
	};
}
