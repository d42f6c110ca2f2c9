// Stands for the menu scene file (build index 0): camera and views, the menu canvas with its six screens,
// network, music, and the shared screens of Common.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the menu scene's object tree when scene 0 is loaded, and ends by adding Common's shared
/// objects.
/// </summary>
public static class MenuScene
{
	public static void Build ()
	{
		// The rig moves between the menu's views, the camera sways inside it
		Transform rig = Wire.Make("Camera Rig", null).transform;
		// The MainCamera tag lets Camera.main find this camera. Its menuCamParent is its own
		// transform, inside the rig.
		GameObject cam = Wire.Make("Main Camera", rig, typeof(Camera), typeof(AudioListener), typeof(MenuCameraMovement));
		cam.tag = "MainCamera";
		cam.GetComponent<MenuCameraMovement>().menuCamParent = cam.transform;

		MenuViewController view = Wire.Make<MenuViewController>("Menu", null);
		view.menuCam = rig;
		view.camMovementSpeed = 5f;
		// Each view is a marker transform the rig moves to. For example, the loadout view stands
		// at (2, 1, -3) turned -20 degrees, and the profile view mirrors it at (-2, 1, -3) turned
		// +20.
		view.normalCamTransform = View("NormalView", view.transform, new Vector3(0, 1, -5), 0);
		view.loadoutCamTransform = View("LoadoutView", view.transform, new Vector3(2, 1, -3), -20);
		view.defaultCamTransform = View("DefaultView", view.transform, new Vector3(0, 1, -7), 0);
		view.profileCamTransform = View("ProfileView", view.transform, new Vector3(-2, 1, -3), 20);
		view.matchmakingCamTransform = View("MatchmakingView", view.transform, new Vector3(0, 3, -4), 0);
		// Placing the rig at the normal view means the first frame already starts there.
		rig.position = view.normalCamTransform.position;
		// The orb is a root object that the player info panel follows on screen.
		Transform orb = View("PlayerOrb", null, new Vector3(0, 1.5f, 0), 0);

		MenuNetworkController network = Wire.Make<MenuNetworkController>("Network", null);
		MenuMusicController music = Wire.Make("Music", null, typeof(AudioSource), typeof(MenuMusicController)).GetComponent<MenuMusicController>();
		music.source = music.GetComponent<AudioSource>();
		// Fill gives the music controller three blank clips.
		Wire.Fill(music, ("music", 3));

		// The canvas: RatingController finds MenuScreensController in its children, MenuScreensController the view in its parents
		GameObject canvas = Wire.Make("Canvas", view.transform, typeof(MenuScreensController), typeof(RatingController));
		MenuScreensController screens = canvas.GetComponent<MenuScreensController>();
		// The blur background starts invisible, at alpha 0.
		screens.blurBg = Group("Blur", canvas.transform, 0);
		screens.blurBgFadeSpeed = screens.groupFadeSpeed = 10f;
		// The six groups start at alpha 0. The six-slot target array and the index fields below
		// follow this same order, Main at 0 through Review at 5.
		screens.menuGroups = "Main Profile Developer Matchmaking Intro Review".Split(' ').Select(n => Group(n, canvas.transform, 0)).ToArray();
		screens.menuGroupsTargetAlpha = new float[6];
		screens.mainGroupIndex = 0;
		screens.profileGroupIndex = 1;
		screens.developerGroupIndex = 2;
		screens.matchmakingGroupIndex = 3;
		screens.introGroupIndex = 4;
		screens.reviewGroupIndex = 5;
		GameObject main = screens.menuGroups[0].gameObject, profile = screens.menuGroups[1].gameObject, developer = screens.menuGroups[2].gameObject;
		GameObject matchmaking = screens.menuGroups[3].gameObject, intro = screens.menuGroups[4].gameObject, review = screens.menuGroups[5].gameObject;

		Wire.Fill(Wire.Make<Banner>("Banner", canvas.transform));

		// Main
		MainMenuController mainMenu = main.AddComponent<MainMenuController>();
		mainMenu.spinningSpeed = 30f;
		Wire.Fill(mainMenu, ("spinning", 2));
		// The free gems button holds the ad controller, so it can't be pressed while hidden
		GameObject freeGems = Common.Label("FreeGems", main.transform, "Watch an ad for " + LoadoutList.gems_for_ad + " gems").gameObject;
		// The ad controller's freeGemsObject is the label it sits on.
		freeGems.AddComponent<AdController>().freeGemsObject = freeGems;

		// Player info, over the orb
		MenuPlayerInfo info = Wire.Make("PlayerInfo", main.transform, typeof(RectTransform), typeof(MenuPlayerInfo)).GetComponent<MenuPlayerInfo>();
		info.menuCam = cam.GetComponent<Camera>();
		info.playerInfoTarget = orb;
		info.playerInfoUIObject = (RectTransform)info.transform;
		// The panel is its own RectTransform and is laid out against a 1920 by 1080 reference.
		info.referenceResolution = new Vector2(1920, 1080);
		// The name goes to two texts at once, one on the main panel and one on the profile screen,
		// and both are called Name.
		info.playerNameText = new[] { Wire.Make<Text>("Name", info.transform), Wire.Make<Text>("Name", profile.transform) };
		info.levelText = Wire.Make<Text>("Level", info.transform);
		info.xpInfoText = Wire.Make<Text>("Experience", info.transform);
		info.xpBarTransform = Wire.Make<RectTransform>("ExperienceBar", info.transform);

		// Profile
		Wire.Fill(profile.AddComponent<ProfileMenuController>());

		// Developer: changelog, roadmap and credits tabs
		DeveloperMenuController dev = developer.AddComponent<DeveloperMenuController>();
		// The changelog starts at alpha 1 and the other two tabs at 0, so the changelog is the tab
		// shown first.
		dev.changelogGroup = Group("Changelog", developer.transform, 1);
		dev.roadmapGroup = Group("Roadmap", developer.transform, 0);
		dev.creditsGroup = Group("Credits", developer.transform, 0);
		dev.changelogText = Wire.Make<Text>("Text", dev.changelogGroup.transform);
		dev.roadmapText = Wire.Make<Text>("Text", dev.roadmapGroup.transform);
		Common.Label("Text", dev.creditsGroup.transform, "Rocket Shock 3D by Brivovex");

		// Matchmaking: quick play, server browser and maps tabs
		MatchmakingMenuController mm = matchmaking.AddComponent<MatchmakingMenuController>();
		// Quick play is the tab shown first, at alpha 1.
		mm.quickplayGroup = Group("Quickplay", matchmaking.transform, 1);
		mm.serversGroup = Group("Servers", matchmaking.transform, 0);
		mm.mapsGroup = Group("Maps", matchmaking.transform, 0);
		mm.normalColor = Color.grey;
		mm.selectedColor = Color.white;
		Wire.Fill(mm);
		Common.Label("FreeForAll", mm.quickplayGroup.transform, List.gamemode_1_name);
		Common.Label("TeamDeathmatch", mm.quickplayGroup.transform, List.gamemode_2_name);
		foreach (string map in "Japan Egypt Mexico Greece".Split(' ')) Common.Label(map, mm.mapsGroup.transform, map);
		ServerBrowserController browser = mm.serversGroup.gameObject.AddComponent<ServerBrowserController>();
		browser.buttonSpacing = 10f;
		browser.browserObjectParent = Wire.Make<RectTransform>("List", browser.transform);
		// The server row is a template, 800 by 100, that the browser copies into List with 10
		// between rows.
		ServerBrowserObject server = Wire.Make("Server", browser.browserObjectParent, typeof(RectTransform), typeof(ServerBrowserObject)).GetComponent<ServerBrowserObject>();
		((RectTransform)server.transform).sizeDelta = new Vector2(800, 100);
		// Each server row is given the menu's network controller.
		server.menuNetworkController = network;
		Wire.Fill(server);
		browser.browserObjectOriginal = server.gameObject;
		browser.lookingText = Common.Label("Looking", browser.transform, "Looking for servers...").gameObject;
		Wire.Fill(browser);

		// Intro
		Wire.Fill(intro.AddComponent<IntroMenuController>());

		// Review: stars, then the reward or the improvement screen
		RatingController rating = canvas.GetComponent<RatingController>();
		rating.spinningSpeed = 30;
		rating.starIconScaleSpeed = 3;
		rating.bg = Wire.Make("Background", review.transform);
		// The review background starts inactive.
		rating.bg.SetActive(false);
		rating.starsScreen = Wire.Make("Stars", review.transform);
		Common.Label("Text", rating.starsScreen.transform, "How many stars would you give Rocket Shock 3D?");
		rating.spinningBg = Wire.Make<RectTransform>("Spinning", rating.starsScreen.transform);
		// Five star icons, named Star1 to Star5.
		rating.starIcons = Enumerable.Range(1, 5).Select(i => Wire.Make<RectTransform>("Star" + i, rating.starsScreen.transform)).ToArray();
		rating.rewardScreen = Common.Label("Reward", review.transform, "Review the game and get " + LoadoutList.gems_for_review + " gems!").gameObject;
		rating.improvementScreen = Common.Label("Improvement", review.transform, "Tell us what we can improve!").gameObject;

		// Common's shared objects go under a separate UI root, made after the whole menu.
		Common.Build(Wire.Make("UI", null).transform);
	}

	/// <summary>
	/// Makes a CanvasGroup under the parent with the given starting alpha.
	/// </summary>
	static CanvasGroup Group (string _name, Transform _parent, float _alpha)
	{
		CanvasGroup group = Wire.Make<CanvasGroup>(_name, _parent);
		group.alpha = _alpha;
		return group;
	}

	/// <summary>
	/// The position and rotation are set in world space, and the rotation turns only about the
	/// vertical axis by _yaw degrees.
	/// </summary>
	static Transform View (string _name, Transform _parent, Vector3 _position, float _yaw)
	{
		Transform t = Wire.Make(_name, _parent).transform;
		t.position = _position;
		t.rotation = Quaternion.Euler(0, _yaw, 0);
		return t;
	}
}
