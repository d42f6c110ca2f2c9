// Stands for the map scenes (build indexes 1-4, one arena each, blank art): the match controller with its UI,
// the world UI, the cameras, the pool, spawn points, ground and walls, and the screens that Common builds.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Everything here is built in code with no art; each call to Build makes a new set of root
/// objects.
/// </summary>
public static class MapScene
{
	public static void Build (int _map)
	{
		// Ground with its top at y = 0, four walls around it, a spawn point in each corner facing the middle
		Transform level = Wire.Make("Level" + _map, null).transform;
		// The ground's centre is 1 below the middle of its 2-high box, so its top is at y = 0 and
		// it spans -40 to 40 on x and z.
		Block("Ground", level, new Vector3(0, -1, 0), new Vector3(80, 2, 80));
		for (int i = 0; i < 4; i++) {
			// Each wall's centre is 40.5 out, so its 1-thick inner face meets the ground's edge at
			// 40. Walls 0 and 2 run along x and walls 1 and 3 run along z; a length of 82 closes
			// the corners. A height of 20 centred at y = 10 spans 0 to 20.
			Block("Wall" + i, level, Quaternion.Euler(0, 90 * i, 0) * new Vector3(0, 10, 40.5f), i % 2 == 0 ? new Vector3(82, 20, 1) : new Vector3(1, 20, 82));
			Transform spawn = Wire.Make("SpawnPoint" + i, level).transform;
			spawn.tag = "spawnpoint";
			// At 45 + 90i degrees and 25 out, each spawn point sits on a diagonal, about 17.7 from
			// the middle on both x and z.
			spawn.position = Quaternion.Euler(0, 90 * i + 45, 0) * new Vector3(0, 0, 25);
			// The position has y = 0, so the spawn faces the middle on a level line.
			spawn.rotation = Quaternion.LookRotation(-spawn.position);
		}

		GameObject cam = Wire.Make("Main Camera", null, typeof(Camera), typeof(AudioListener), typeof(PlayerViewController));
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 35, -45);
		cam.transform.rotation = Quaternion.Euler(35, 0, 0);
		Wire.Make("LoadoutCamera", null, typeof(Camera)).tag = "loadout_cam";

		Pool pool = Wire.Make<Pool>("Pool", null);
		pool.tag = "pool";
		foreach (string prefab in new[] { "rocket", "grenade", "explosion_player", "explosion_impact_default", "sparks_hit" }) {
			// These names must match Pool's public fields exactly. GetField returns null for any
			// other name, and SetValue then throws.
			typeof(Pool).GetField(prefab).SetValue(pool, Resources.Load(prefab));
			typeof(Pool).GetField(prefab + "_amount").SetValue(pool, 10);
			typeof(Pool).GetField(prefab + "_grow").SetValue(pool, true); // the effects stay out, as nothing puts them back
		}

		// The match: scores, clock, summary and progress, perks, teams, spawning and every player's values. Teams start
		// first, so ScoreController's first count already holds the local player's values that PlayerSync hands to joiners.
		GameObject controller = Wire.Make("Controller", null, typeof(PhotonView), typeof(PlayerSync), typeof(TeamController),
			typeof(ScoreController), typeof(NetworkController), typeof(SpawnController), typeof(PerksController));
		controller.tag = "controller";
		// The view ID is fixed, so every client that builds this scene gives the controller the
		// same one.
		controller.GetComponent<PhotonView>().viewID = 1;
		TimeController time = controller.GetComponent<TimeController>();
		time.timeGameEnded = 0.3f;
		time.timeChangeSpeed = 2;
		SpawnController spawner = controller.GetComponent<SpawnController>();
		spawner.spawnDelay = 3;

		// Its screens, one CanvasGroup each
		GameObject ui = Wire.Make("MatchUI", controller.transform, typeof(UIPerks), typeof(UIMatchSummary));
		// UIPerks stands above UIScreensController (which it requires), so UIPerks starts first and fills the lists that
		// ShowPerkScreen, called from UIScreensController's Start, uses
		Host.MoveUp(ui.GetComponent<UIPerks>());
		UIScreensController screens = ui.GetComponent<UIScreensController>();
		screens.flashSpeed = 10;
		screens.background = Group("Background", ui);
		screens.perks = Group("Perks", ui);
		screens.waiting = Group("Waiting", ui);
		screens.gameInfo = Group("GameInfo", ui);
		screens.playerInfo = Group("PlayerInfo", ui);
		screens.deathInfo = Group("DeathInfo", ui);
		screens.matchSummary = Group("MatchSummary", ui);
		screens.chat = Group("Chat", ui);
		screens.flash = Group("Flash", ui);
		Into(screens, screens.background.transform); // the map background and its sprites

		UIPerks perks = Into(ui.GetComponent<UIPerks>(), screens.perks.transform, ("healthBlocks", 5), ("jumpBlocks", 5), ("damageBlocks", 5), ("pointsBlocks", 5));
		perks.blockFadeSpeed = 10;
		perks.infoGroup.alpha = 0;
		// Under infoGroup, the text is hidden along with the group at alpha 0.
		perks.infoText.transform.SetParent(perks.infoGroup.transform, false);
		foreach (CanvasGroup[] blocks in new[] { perks.healthBlocks, perks.jumpBlocks, perks.damageBlocks, perks.pointsBlocks })
			for (int i = 0; i < blocks.Length; i++) {
				// Every block starts hidden, and each is labelled 1 to 5 by its place in the list.
				blocks[i].alpha = 0;
				Common.Label("Level", blocks[i].transform, (i + 1).ToString());
			}

		UIMatchSummary summary = Into(ui.GetComponent<UIMatchSummary>(), screens.matchSummary.transform, ("currencyBackgrounds", 2), ("cards", 5), ("cardsDescriptions", 5));
		summary.xpBarSpeed = summary.iconScaleSpeed = 5;
		summary.currencyBackgroundsRotationSpeed = 30;
		summary.countTime = 2;
		summary.initialCountDelay = 1;
		summary.iconLargeScale = new Vector2(1.5f, 1.5f);
		summary.initialDelay = 0.5f;
		summary.sequenceDelay = 0.3f;
		summary.scaleSpeed = summary.moveSpeed = 10;

		Into(ui.AddComponent<MatchInfo>(), screens.gameInfo.transform); // stays active to see the next match start
		UIPauseMenu pause = Wire.Fill(Wire.Make<UIPauseMenu>("PauseMenu", screens.gameInfo.transform));
		pause.menu.localPosition = new Vector3(-600, 0, 0);
		pause.menuMoveSpeed = pause.menuIconRotationSpeed = 10;
		Wire.Fill(screens.chat.gameObject.AddComponent<UIChat>()).chatMsg.text = "your message...";

		PlayerInfo info = screens.playerInfo.gameObject.AddComponent<PlayerInfo>();
		info.playerInfoContainer = Wire.Make("Indicators", info.transform).transform;
		info.playerInfoObjectOriginal = Wire.Make("Indicator", info.playerInfoContainer, typeof(PlayerInfoObject));
		Wire.Fill(info.playerInfoObjectOriginal.GetComponent<PlayerInfoObject>());
		info.playerInfoObjectsAmount = 8;
		info.indicatorOffset = new Vector3(0, 2.5f, 0);
		info.referenceResolution = new Vector2(1920, 1080);
		// This is far outside the 1920×1080 reference frame, so parked indicators are out of view.
		info.hidingPos = new Vector2(-5000, -5000);
		// Walls is layer 0 (Default), where the ground and the walls stand.
		info.indicatorMask = Prefabs.Walls;
		info.maxDistShowAll = 40;

		// The world-space UI: waiting and spawn, result, death info and the countdowns, shown in the screens above
		GameObject world = Wire.Make("WorldUI", null, typeof(WorldUIController));
		WorldUIController worldUI = world.GetComponent<WorldUIController>();
		worldUI.countdownScaleSpeed = 5;
		worldUI.countdownLargeScale = new Vector2(1.5f, 1.5f);
		worldUI.waitingCountdownTitle = Wire.Make<Text>("CountdownTitle", screens.waiting.transform);
		worldUI.waitingCountdown = Wire.Make<Text>("Countdown", screens.waiting.transform);
		worldUI.summaryCountdownTitle = Wire.Make<Text>("CountdownTitle", screens.matchSummary.transform);
		worldUI.summaryCountdown = Wire.Make<Text>("Countdown", screens.matchSummary.transform);
		UIWaiting waiting = Into(world.GetComponent<UIWaiting>(), screens.waiting.transform);
		waiting.transitionSpeed = waiting.resultTransitionSpeed = 5;
		waiting.button_spawn.onClick.AddListener(spawner.TrySpawn);
		Common.Label("Text", waiting.button_spawn.transform, "Spawn");
		// Each fill mask covers what it shows; the result and the death info start empty until the game shows them
		waiting.button_spawn.transform.SetParent(waiting.mask_waitingui.transform, false);
		waiting.text_result.transform.SetParent(waiting.mask_resultui.transform, false);
		waiting.mask_resultui.fillAmount = 0;
		UIDeathInfo death = world.GetComponent<UIDeathInfo>();
		death.mask_deathInfo = Wire.Make<Image>("mask_deathInfo", screens.deathInfo.transform);
		death.mask_deathInfo.fillAmount = 0;
		// The death info's children go under its mask, so they show only as far as the mask is
		// filled.
		Into(death, death.mask_deathInfo.transform).transitionSpeed = 5;

		Common.Build(Wire.Make("UI", null).transform);
	}

	// Wire.Fill, with the blank children it makes placed under _parent (the screen they show on)
	public static T Into<T> (T _component, Transform _parent, params (string field, int count)[] _counts) where T : Component
	{
		// Fill appends its new children after the n that were already there. Each move shifts the
		// next new child down to index n. For example, with 2 children before and 3 added, index 2
		// is moved three times. _parent must not be this transform, or the count never drops.
		Transform t = _component.transform;
		int n = t.childCount;
		Wire.Fill(_component, _counts);
		while (t.childCount > n) t.GetChild(n).SetParent(_parent, false);
		return _component;
	}

	static void Block (string _name, Transform _parent, Vector3 _position, Vector3 _size)
	{
		BoxCollider box = Wire.Make<BoxCollider>(_name, _parent);
		// The size is set on the collider rather than the scale, so the transform keeps a scale of
		// 1.
		box.transform.position = _position;
		box.size = _size;
	}

	static CanvasGroup Group (string _name, GameObject _parent)
	{
		return Wire.Make<CanvasGroup>(_name, _parent.transform);
	}
}
