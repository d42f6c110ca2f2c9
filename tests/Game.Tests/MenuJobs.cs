/*
 * Runs the menu scene, the scene the game starts in, through its controllers, which each test
 * drives by name with Do's call, type and input commands. The tests let simulated time pass and
 * then read the screen text from Show, stored values from Prefs, PlayerPrefs and DBManager, and
 * the saved-game file in the test's own data folder. StartWith and Start(dataPath) begin a later
 * session over the same folder. That lets the tests check what one session leaves for the next:
 * settings, sign-in state, counters for the review and ads, and data restored from the cloud. A
 * few steps act on the engine directly, loading a scene or sleeping the real thread between pause
 * and resume.
 */
using System.IO;
using System.Linq;
using System.Threading;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using SIS;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The menu scene
public class MenuJobs : GameTest
{
	static int Funds (string _currency)
	{
		return DBManager.GetFunds(_currency);
	}

	// Stored values as an earlier session left them, then a new start
	void StartWith (string _key, int _value)
	{
		PlayerPrefs.SetInt(_key, _value);
		Start(dataPath);
	}

	[Fact]
	public void MenuStartShowsIntroBannerFundsAndConnects ()
	{
		Do("wait 1");
		string screen = Show();
		Assert.Contains("introText: ", screen);
		// The version banner must read alpha followed by Application.version.
		Assert.Contains("alpha " + Application.version, screen);
		Do("call MenuScreensController.CloseIntro", "wait 1");
		Assert.Contains("gemText: 0", Show());
		Assert.True(PhotonNetwork.connectedAndReady);
		Assert.True(Get<MenuMusicController>().source.isPlaying);

		// Loading the menu scene again in the same run skips the intro and shows the coin count.
		SceneManager.LoadScene(0);
		Do("wait 1");
		Assert.DoesNotContain("introText: ", Show());
		Assert.Contains("coinText: 0", Show("MainMenuController"));
	}

	[Fact]
	public void NavigationShowsTheChosenGroupAndMovesTheCamera ()
	{
		MenuViewController view = Get<MenuViewController>();
		Do("call MenuScreensController.OpenProfile", "wait 1");
		// Opening the profile points the camera target at the profile camera transform.
		Assert.Equal(view.profileCamTransform, view.camTargetTransform);
		Assert.Contains("Profile/Name: " + LoadoutList.player_name_default, Show());
		Do("call MenuScreensController.OpenLoadout", "wait 1");
		Assert.True(Get<LoadoutUIController>().loadoutParent.activeSelf);
		Do("call LoadoutUIController.CloseLoadout", "call MenuScreensController.OpenSettings", "wait 1");
		Assert.False(Get<LoadoutUIController>().loadoutParent.activeSelf);
		Assert.True(Get<SettingsUIController>().optionsParent.activeSelf);
		Do("call SettingsUIController.Close", "call MenuScreensController.OpenStore", "wait 1");
		Assert.True(Get<StoreScreenController>().storeParent.activeSelf);
		Do("call StoreScreenController.CloseStore", "wait 1");
		// Closing the store returns the camera target to the normal transform.
		Assert.Equal(view.normalCamTransform, view.camTargetTransform);
		Assert.Contains("gemText", Show("MainMenuController"));
	}

	[Fact]
	public void PlayerLevelAndExperienceComeFromTheStoredXp ()
	{
		StartWith(LoadoutList.xp_key, 2000);
		string info = Show("MenuPlayerInfo");
		// 2000 stored XP must show as level 2, with progress of 500 of 3,000 EXP.
		Assert.Contains("Level: 2", info);
		Assert.Contains("500 of 3,000 EXP.", info);
		Assert.Contains("Name: " + LoadoutList.player_name_default, info);
	}

	[Fact]
	public void NameChangesAreStoredShownAndSavedButBadNamesAreRefused ()
	{
		Do("type ProfileMenuController.nameInputField Bob", "wait 1");
		// A typed name is stored in prefs, becomes the Photon player name and is written to the
		// RAGSavedGame file under SavedGames in the data folder.
		Assert.Equal("Bob", Prefs.GetString(LoadoutList.player_name_key));
		Assert.Equal("Bob", PhotonNetwork.playerName);
		Assert.Contains("Bob", File.ReadAllText(Path.Combine(dataPath, "SavedGames", "RAGSavedGame")));
		// A name with a banned word and an empty name are both refused. The refusal must show
		// within 2 seconds and the stored name stays Bob.
		Do("type ProfileMenuController.nameInputField xXdickXx", "type ProfileMenuController.nameInputField ");
		Assert.True(Seen("Name not allowed.", 2));
		Assert.Equal("Bob", Prefs.GetString(LoadoutList.player_name_key));
	}

	[Fact]
	public void SignInAndOutIsShownAndRemembered ()
	{
		Do("call MenuScreensController.CloseIntro", "wait 1");
		Assert.Contains("Signed In", Show("MainMenuController"));
		// Closing the intro signs in, and the toggle signs out. The signed-out state outlasts a
		// new start, and toggling again signs back in within 0.1 seconds.
		Do("call MainMenuController.ChangeSignInStatus");
		Assert.Contains("Signed Out", Show("MainMenuController"));
		Start(dataPath);
		Assert.Contains("Signed Out", Show("MainMenuController"));
		Do("call MainMenuController.ChangeSignInStatus", "wait 0.1");
		Assert.Contains("Signed In", Show("MainMenuController"));
	}

	[Fact]
	public void CloudRestoreBringsBackTheHigherValues ()
	{
		// This state is saved to the cloud by the name change that follows.
		Prefs.SetInt(LoadoutList.xp_key, 5000);
		DBManager.SetFunds(LoadoutList.currency_gems_name, 50);
		DBManager.SetFunds(LoadoutList.currency_coins_name, 70);
		IAPManager.PurchaseProduct("weapon_m202dual");
		Do("type ProfileMenuController.nameInputField Bob", "wait 1");
		// A reinstall: this device loses its data and earns more coins than the cloud holds, then the game starts again
		PlayerPrefs.DeleteAll();
		// SIS_funds_coins is set straight in PlayerPrefs, so this device holds 500 coins against
		// the 70 in the cloud.
		PlayerPrefs.SetInt("SIS_funds_coins", 500);
		Start(dataPath);
		// For each value the restore keeps the higher one: the local 500 coins beat the cloud's
		// 70, while XP, gems, the purchase and the name come back from the cloud.
		Do("call ProfileMenuController.SyncFromCloud");
		Assert.True(Seen("Your data from the cloud was restored.", 10));
		Assert.Equal(5000, Prefs.GetInt(LoadoutList.xp_key));
		Assert.Equal(50, Funds(LoadoutList.currency_gems_name));
		Assert.Equal(500, Funds(LoadoutList.currency_coins_name));
		Assert.True(DBManager.isPurchased("weapon_m202dual"));
		Assert.Equal("Bob", Prefs.GetString(LoadoutList.player_name_key));

		// Each later save adds a minute to the played time that the longest-playtime resolution compares
		for (int i = 0; i < 61; i++) Do("call CloudSaver.SaveGame", "wait 0.05");
		System.TimeSpan played = System.TimeSpan.Zero;
		// Reads the saved game back with the longest-playtime resolution. The callback arrives
		// after a frame, so the wait comes before the check that more than 61 minutes were played.
		PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution("RAGSavedGame", DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, (s, g) => played = g.TotalTimePlayed);
		Do("wait 0.05");
		Assert.True(played.TotalMinutes > 61);
	}

	[Fact]
	public void QuickPlayJoinsAMatchingRoomOrCreatesOneAndLoadsItsMap ()
	{
		// Each remote room is given a name, a mode (0 free-for-all, 1 team deathmatch) and a map
		// scene index. Free-for-all quick play passes over Other and joins Tokyo, which loads
		// scene 2.
		Do("remote room Other 1 3", "remote room Tokyo 0 2", "wait 1", "call MenuNetworkController.JoinFreeForAll");
		Assert.Contains("Loading...", Show());
		Do("wait 2");
		Assert.Equal("Tokyo", PhotonNetwork.room.Name);
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

		Start(dataPath);
		// No room matches map 4, so one is created. This player is alone in it and master, scene 4
		// loads and the match is already running.
		Do("call MenuNetworkController.JoinSpecificMap 4", "wait 2");
		Assert.Equal(1, PhotonNetwork.room.PlayerCount);
		Assert.True(PhotonNetwork.isMasterClient);
		Assert.Equal(4, SceneManager.GetActiveScene().buildIndex);
		Assert.Equal(List.game_status_running, PhotonNetwork.room.CustomProperties[List.nw_room_key_game_status]);
	}

	[Fact]
	public void ServerBrowserListsRoomsAndJoinsOnlyThoseWithRoom ()
	{
		// Tokyo is free-for-all with 3 of 8 players, Cairo team deathmatch and full at 8 of 8.
		Do("remote room Tokyo 0 1 3 8", "remote room Cairo 1 2 8 8", "call MenuScreensController.OpenMatchmaking", "call MatchmakingMenuController.SelectServers", "wait 1");
		string list = Show("ServerBrowserController");
		Assert.Contains("Tokyo", list);
		Assert.Contains("|Gamemode: Free For All| |Players: 3 of 8|", list);
		Assert.Contains("|Gamemode: Team Deathmatch| |Players: 8 of 8|", list);
		ServerBrowserObject[] servers = Object.FindObjectsOfType<ServerBrowserObject>();
		// The first browser entry is Tokyo and can be joined. Cairo's button is disabled because
		// the room is full.
		Assert.Equal(new[] { true, false }, servers.Select(s => s.serverButton.interactable));
		Assert.Equal(Get<ServerBrowserController>().japanIcon, servers[0].mapIcon.sprite);
		Do("call MenuNetworkController.JoinSpecificRoom Cairo", "wait 1"); // full
		Assert.DoesNotContain("Loading...", Show());
		// Joining from Tokyo's entry loads its map, scene 1.
		Do("call ServerBrowserObject#0.JoinRoom", "wait 2");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
	}

	[Fact]
	public void DeveloperMenuShowsOneTabAtATimeAndOpensTheFeedbackAddress ()
	{
		Do("call MenuScreensController.OpenDeveloper", "call DeveloperMenuController.SelectRoadmap", "wait 1");
		string screen = Show("DeveloperMenuController");
		Assert.Contains("Roadmap/Text", screen);
		Assert.DoesNotContain("Changelog/Text", screen);
		Do("call DeveloperMenuController.SelectCredits", "call DeveloperMenuController.SendMessage", "wait 1");
		Assert.Contains("Credits/Text", Show("DeveloperMenuController"));
		// SendMessage opens a web link, which the host prints to standard output, captured in
		// output.
		Assert.Contains("OpenURL http", output.ToString());
	}

	[Fact]
	public void ReviewOpensAtTheSixthStartAndRewardsAReturnAfterThreeSeconds ()
	{
		// The menu count stands one short of the review threshold, so this start reaches it and
		// the rating prompt shows.
		StartWith(LoadoutList.menu_count_key, LoadoutList.menu_count_for_review - 1);
		Do("wait 1");
		Assert.Contains("How many stars", Show());
		Do("call RatingController.SelectStar 3");
		// Three stars ask for feedback instead of a store review.
		Assert.Contains("Tell us what we can improve!", Show());
		Do("call RatingController.SelectStar 5", "call RatingController.GiveReview", "pause");
		// No wait command runs between pause and resume, so Thread.Sleep lets 3.1 real seconds
		// pass while the game is away.
		Thread.Sleep(3100);
		Do("resume");
		Assert.Equal(LoadoutList.gems_for_review, Funds(LoadoutList.currency_gems_name));
	}

	[Fact]
	public void ReviewReturnBeforeThreeSecondsGivesNothing ()
	{
		StartWith(LoadoutList.menu_count_key, LoadoutList.menu_count_for_review - 1);
		// Resuming straight after the pause earns no gems.
		Do("wait 1", "call RatingController.SelectStar 5", "call RatingController.GiveReview", "pause", "resume");
		Assert.Equal(0, Funds(LoadoutList.currency_gems_name));
	}

	[Fact]
	public void RewardedAdsGiveGemsFiveTimesADayAndAnAdShowsEveryEighthStart ()
	{
		// Each of the rewarded_max_perday ads pays gems_for_ad. After that, the next call is
		// answered with no active AdController.
		for (int i = 0; i < LoadoutList.rewarded_max_perday; i++) Do("call AdController.ShowRewardedAd");
		Assert.Equal(LoadoutList.rewarded_max_perday * LoadoutList.gems_for_ad, Funds(LoadoutList.currency_gems_name));
		Assert.Contains("no active AdController", Do("call AdController.ShowRewardedAd"));

		// A menu-load counter at show_ad_every_x_load makes this start show an ad, logged as Ad
		// shown.
		StartWith(LoadoutList.times_menu_loaded_for_ad, LoadoutList.show_ad_every_x_load);
		Assert.Contains("Ad shown", log.ToString());
		Prefs.SetBool(LoadoutList.ads_removed_key, true);
		// The log is cleared so the second check sees only the second start, where ads_removed
		// stops the ad.
		log.GetStringBuilder().Clear();
		StartWith(LoadoutList.times_menu_loaded_for_ad, LoadoutList.show_ad_every_x_load);
		Assert.DoesNotContain("Ad shown", log.ToString());
	}

	[Fact]
	public void LoadoutBuysWithEnoughFundsAndEquipsOwnedItems ()
	{
		DBManager.SetFunds(LoadoutList.currency_coins_name, 100);
		Do("call MenuScreensController.OpenLoadout", "wait 1");
		// A finger dragged over the preview turns it
		Do("input Touch 100 500", "call LoadoutView.DragBegin", "input Touch 300 500", "call LoadoutView.DragEvent", "input Touch off");
		// Rounded to one decimal, the preview's y rotation must no longer be 0.
		Assert.NotEqual(0, Get<LoadoutParent>().loadoutParent.localEulerAngles.y, 1);
		Assert.Equal("weapon_pharah", Prefs.GetString(LoadoutList.weapon_equipped_key));
		Do("call LoadoutItemButton#3.SelectItem", "wait 1");
		// Item 3 is weapon_m202dual. Buying it takes 70 of the 100 coins and equips it.
		Assert.Equal(30, Funds(LoadoutList.currency_coins_name));
		Assert.Equal("weapon_m202dual", Prefs.GetString(LoadoutList.weapon_equipped_key));
		string screen = Show("LoadoutUI");
		Assert.Contains("weaponName: The Decorator", screen);
		Assert.Contains("Equipped", screen);
		// The bought item's selection highlight is fully shown, an alpha of 1 rounded to one
		// decimal.
		Assert.Equal(1, Object.FindObjectsOfType<LoadoutItemButton>()[3].selection.alpha, 1);

		// Too few coins for Smear Maker (90): selected, not bought, not equipped
		Do("call LoadoutItemButton#2.SelectItem", "wait 1");
		Assert.Equal(30, Funds(LoadoutList.currency_coins_name));
		Assert.False(DBManager.isPurchased("weapon_m202"));
		Assert.Equal("weapon_m202dual", Prefs.GetString(LoadoutList.weapon_equipped_key));
		Assert.Contains("weaponName: Smear Maker", Show("LoadoutUI"));

		// A skin (Evil, 25), then the match loads the equipped weapon, its body and the skin
		Do("call LoadoutUI.SelectCategory 1", "call LoadoutItemButton#1.SelectItem", "call LoadoutUIController.CloseLoadout");
		// Category 1 holds the skins, and buying Evil for 25 leaves 30 - 25 = 5 coins.
		Assert.Equal(5, Funds(LoadoutList.currency_coins_name));
		PlayerCustomization player = Spawn().GetComponent<PlayerCustomization>();
		Assert.StartsWith("weapon_m202dual", player.currentWeapon.name);
		Assert.Equal("COLORS_PLAYER_1", player.currentBody.GetComponent<PlayerSkin>().playerMeshes[0].material.name);
	}

	[Fact]
	public void StoreShowsTheCatalogueAndRealMoneyPurchasesAnswerUnpaid ()
	{
		Do("call MenuScreensController.OpenStore", "wait 1");
		string store = Show("StoreScreenController");
		Assert.Contains("gems_550/Price: $4.99", store);
		Assert.Contains("gems_550/Amount: 550", store);
		// Start sets Billing.AnswersPaid to false, so the gem purchase and the restore bring
		// nothing. No gems arrive and only the two default items are owned.
		Do("call Store.PurchaseProduct gems_550", "call ProfileMenuController.RestorePurchases", "wait 1");
		Assert.Equal(0, Funds(LoadoutList.currency_gems_name));
		Assert.Equal(new[] { "skin_default", "weapon_pharah" }, DBManager.GetAllPurchased().OrderBy(s => s));
	}

	[Fact]
	public void SettingsChangeWithinTheirBoundsAndAreKeptAndShown ()
	{
		Do("call MenuScreensController.OpenSettings", "call SettingsUIController.ShowSubMenu Controls", "call Settings.SetSensitivity 8", "wait 1");
		Assert.Contains("Sensitivity: 8", Show("Settings"));
		Do("call SettingsUIController.ShowSubMenu Gameplay", "call Settings.SetAimAssist 5", "wait 1");
		// An aim assist of 5 shows as 100%, the top of its range.
		Assert.Contains("AimAssist: 100%", Show("Settings"));
		// Two steps up bring textures to Ultra, the maximum, and two steps down turn anisotropic
		// filtering off.
		Do("call SettingsUIController.ShowSubMenu Video", "call Settings.ChangeTexture 1", "call Settings.ChangeTexture 1", "call Settings.ChangeAnisotropicFiltering -2", "call Settings.SetJoystickSize 1.25", "call Settings.ChangeJoystickStatic 1", "wait 1");
		Assert.Contains("Textures: Ultra", Show("Settings"));
		Assert.Contains("AnisotropicFiltering: Off", Show("Settings"));
		Start(dataPath);
		// Sensitivity and texture quality are still stored after the new start.
		Assert.Equal(8, Prefs.GetInt(SettingsList.controls_sens_key));
		Assert.Equal(SettingsList.video_texture_quality_max, Prefs.GetInt(SettingsList.video_texture_quality_key));

		// In a match the joystick and the buttons follow them
		Spawn();
		ControlsSettings controls = Get<ControlsSettings>();
		// The joystick base takes the stored size of 1.25, the static setting stops it snapping to
		// the finger, and the fire button keeps its default size.
		Assert.Equal(1.25f, controls.joystickBase.transform.localScale.x);
		Assert.False(controls.joystick.SnapsToFinger);
		Assert.Equal(SettingsList.button_size_default, controls.fireButton.sizeDelta);
		// A size changed during the match applies at once.
		Do("call UIScreensController.ShowOptions", "call Settings.SetJoystickSize 0.8", "call SettingsUIController.Close", "wait 0.5");
		Assert.Equal(0.8f, controls.joystickBase.transform.localScale.x);
	}
}
