// Stands for the prefabs and materials under Resources: the player and its UI, thruster, bodies, one weapon per
// weapon of the inventory, projectiles, effects and skin colours, each built as the prefab files hold them, blank art.
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Prefabs
{
	// Layers as src sets them: 9 local player, 10 other players, 11/12 own/others' weapons, 14/15 own/others'
	// projectiles, 17 exploded parts; ground and walls stay on 0 (Default)
	public const int Walls = 1 << 0, OtherPlayers = 1 << 10, Players = 1 << 9 | OtherPlayers;
	/// <summary>
	/// Set by the first Weapons call that finds GetUI.current, so the weapon prefabs are registered
	/// once; every later scene load returns at once.
	/// </summary>
	static bool weapons;

	public static void Register ()
	{
		// Eight blank materials, indexes 0 to 7, registered under the Skins path with matching
		// names.
		for (int i = 0; i < 8; i++) Host.RegisterResource("Skins/COLORS_PLAYER_" + i, new Material { name = "COLORS_PLAYER_" + i });
		Host.Prefab("player", Player);
		Host.Prefab("player_ui", PlayerUI);
		// The thruster gets a one-mesh PlayerSkin with assignOwnSkin false, unlike the bodies
		// below, which pass true.
		Host.Prefab("thruster", go => Skin(go, false, 1));
		Host.Prefab("body_single", go => Body(go, 1));
		Host.Prefab("body_dual", go => Body(go, 2));
		Host.Prefab("rocket", Projectile);
		Host.Prefab("grenade", Projectile);
		// These three get no build step; MapScene's Pool loads them, and the rocket and grenade,
		// by these same names.
		foreach (string effect in new[] { "explosion_player", "explosion_impact_default", "sparks_hit" }) Host.Prefab(effect, null);
		// Inventory's items read their icons from GetUI, so the weapons follow once the first scene has woken
		SceneManager.sceneLoaded += (_scene, _mode) => Weapons();
	}

	static void Player (GameObject _go)
	{
		// The remote commands find players by this tag and tell them apart by their PhotonView's
		// owner.
		_go.tag = "player";
		_go.AddComponent<PhotonView>();
		BoxCollider box = _go.AddComponent<BoxCollider>();
		// The box spans y 0 to 2, so the player's feet sit at its origin, level with the ground
		// top and spawn points at y = 0.
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(1, 2, 1);
		CharacterController cc = _go.AddComponent<CharacterController>(); // 2 high, 0.5 radius
		// The controller shares the box's centre, so both cover the same height.
		cc.center = box.center;
		PlayerSetup setup = _go.AddComponent<PlayerSetup>();
		// The AudioListener is read, not added here, so it must already be on _go.
		_go.GetComponent<AudioListener>().enabled = false; // the camera's listens
		Transform head = Wire.Make("Head", _go.transform).transform;
		head.tag = "player_head";
		head.localPosition = new Vector3(0, 1.6f, 0);
		GameObject cam = Wire.Make("Camera", head, typeof(Camera), typeof(AudioListener));

		setup.playerCamera = cam;
		setup.playerShadow = Wire.Make("Shadow", _go.transform);
		setup.thrusterParent = Wire.Make("ThrusterParent", _go.transform).transform;
		setup.thrusterParent.localPosition = new Vector3(0, 0.5f, 0);
		setup.playerCollider = box;
		setup.characterController = cc;
		setup.playerAudioListener = cam.GetComponent<AudioListener>();
		setup.audioSourceJet = Wire.Make<AudioSource>("Jet", _go.transform);
		// These reads take components this method does not add, so they must already be on _go
		// when Player runs.
		setup.playerController = _go.GetComponent<PlayerController>();
		setup.playerMotor = _go.GetComponent<PlayerMotor>();
		setup.playerHealth = _go.GetComponent<PlayerHealthFast>();
		setup.playerCustomization = _go.GetComponent<PlayerCustomization>();
		setup.cameraRecoil = _go.GetComponent<CameraEffects>();
		setup.playerView = _go.GetComponent<PlayerView>();
		setup.playerThruster = _go.GetComponent<PlayerThruster>();
		setup.photonPlayerObject = _go.AddComponent<PhotonPlayerObject>();
		PlayerNetworkController net = _go.AddComponent<PlayerNetworkController>();
		net.playerCam = cam;
		// The network controller and the motor share the one head transform.
		net.head = setup.playerMotor.head = head;
		setup.playerMotor.headRotationLimitX = 80;
		// CameraEffects writes the camera's whole local rotation as (-recoil, 0, 0) each frame, so
		// any other rotation set on the camera itself is overwritten.
		setup.playerView.playerCam = setup.cameraRecoil.recoilTransform = cam.transform;
		setup.playerThruster.tiltAngle = 15;
		setup.playerThruster.smoothSpeed = 5;
		setup.playerHealth.explosionForce = new Vector3(8, 6, 8);

		PlayerController pc = setup.playerController;
		pc.playerCam = cam.transform;
		// 1 | 1024: walls and other players, leaving out the local player's own layer 9.
		pc.aimAssistMask = Walls | OtherPlayers;
		// Layer 10 is the bit OtherPlayers sets.
		pc.networkPlayerLayer = 10;
		pc.jumpForceOne = 7;
		pc.jumpForceTwo = 6;
		pc.airTimeMin = 0.3f;
		Wire.Fill(pc); // jump and landing sources and clips
	}

	static void PlayerUI (GameObject _go)
	{
		UIController ui = _go.AddComponent<UIController>();
		ui.playerUIGroup = _go.AddComponent<CanvasGroup>();
		ui.fadeSpeed = 10;
		ui.reloadDonePercentage = 0.9f;
		UIMovementEffects effects = _go.AddComponent<UIMovementEffects>();
		effects.hudShake = Wire.Make<RectTransform>("HudShake", _go.transform);
		effects.hudMove = Wire.Make<RectTransform>("HudMove", effects.hudShake);
		effects.shakeSmoothTime = 10;
		effects.shakeKeyFrames = new[] { new Vector4(10, -20, 0, 0), new Vector4(5, 8, 0, 0.1f), new Vector4(0, 0, 0, 0.2f) };
		effects.offsetXAmount = 10;
		effects.offsetYAmount = 2;
		effects.offsetXClamp = effects.offsetYClamp = 20;
		effects.offsetXSpeed = effects.offsetYSpeed = 0.1f;
		// Options hide the controls themselves; the object holding ControlsSettings stays active to take their changes
		ControlsSettings controls = Wire.Fill(Wire.Make<ControlsSettings>("Controls", _go.transform));
		// The stick, its base and knob, and the three buttons, all made by the Fill above.
		ui.objectsToHide = new[] { controls.joystick.gameObject, controls.joystickBase, controls.joystickStick,
			controls.fireButton.gameObject, controls.jumpButton.gameObject, controls.reloadButton.gameObject };
		// Fills each component and moves its new blank children under hudMove, so the HUD parts
		// shake and move with it.
		MapScene.Into(ui, effects.hudMove);
		MapScene.Into(_go.GetComponent<Hitmarker>(), effects.hudMove);
		MapScene.Into(_go.GetComponent<KillDamageFeed>(), effects.hudMove);
	}

	static void Body (GameObject _go, int _meshes)
	{
		// Bodies ride and blow off like weapons, then take a skin of one or two meshes.
		Parts(_go, PlayerObjectsController.ObjectType.body);
		Skin(_go, true, _meshes);
	}

	static void Skin (GameObject _go, bool _own, int _meshes)
	{
		// Creates the playerMeshes array with _meshes blank children; assignOwnSkin is set after
		// the fill.
		Wire.Fill(_go.AddComponent<PlayerSkin>(), ("playerMeshes", _meshes)).assignOwnSkin = _own;
	}

	// A weapon or body rides on the player's head and is blown off when the player dies
	static void Parts (GameObject _go, PlayerObjectsController.ObjectType _type)
	{
		_go.AddComponent<PhotonView>();
		PlayerObjectsController parts = _go.AddComponent<PlayerObjectsController>();
		parts.objectType = _type;
		// Each axis is drawn between its min and max, e.g. an upward push of 4 to 8 and sideways
		// of -3 to 3.
		parts.minForce = new Vector3(-3, 4, -3);
		parts.maxForce = new Vector3(3, 8, 3);
		parts.minTorque = -Vector3.one * 5;
		parts.maxTorque = Vector3.one * 5;
		// An empty array, not null, so code looping over it finds nothing to reset.
		parts.objectsToResetPosOnExplosion = new GameObject[0];
		// While attached, the part neither falls nor collides; the Rigidbody and Collider are
		// read, not added, so both must be on _go already.
		_go.GetComponent<Rigidbody>().isKinematic = true;
		_go.GetComponent<Collider>().enabled = false;
	}

	static void Weapons ()
	{
		if (weapons || GetUI.current == null) return;
		weapons = true;
		foreach (Item item in Inventory.items)
			if (item.type == Item.Type.weapon) Host.Prefab(item.SKU, go => Gun(go, item));
	}

	// Projectile or hitscan by type (premium: launchers shoot projectiles), single or dual muzzles by body; from the
	// inventory's bars: clip = bar / 3 (launchers) or bar (guns), rounds a minute = bar x 3 or x 10, reload 1 + 100 / bar s,
	// damage = bar (at the blast's centre) or bar / 2 (a bullet)
	static void Gun (GameObject _go, Item _item)
	{
		Weapon w = _item.weapon;
		// && binds tighter than ||: projectile type, or premium whose description names a
		// Launcher.
		bool projectile = w.type == Weapon.Type.projectile || w.type == Weapon.Type.premium && _item.description.Contains("Launcher");
		// Chooses grenade over rocket only when projectile is true.
		bool grenade = _item.SKU.Contains("jrm79") || _item.SKU.Contains("m32");
		Parts(_go, PlayerObjectsController.ObjectType.weapon);
		WeaponSetup setup = _go.AddComponent<WeaponSetup>();
		WeaponController wc = setup.weaponController = _go.GetComponent<WeaponController>();
		setup.weaponRecoil = _go.GetComponent<WeaponRecoil>();
		setup.weaponRecoil.minRecoilAmountZ = 0.05f;
		setup.weaponRecoil.maxRecoilAmountZ = 0.15f;
		setup.weaponRecoil.recoilRecoverTimeZ = 0.1f;
		Transform model = Wire.Make("Model", _go.transform).transform;
		setup.weaponMovementEffects = _go.GetComponent<WeaponMovementEffects>();
		setup.weaponMovementEffects.positionTransform = model;
		setup.weaponMovementEffects.rotationTransforms = new[] { model };
		WeaponAnimations animations = _go.GetComponent<WeaponAnimations>();
		animations.animateRotationObjects = new Transform[0];
		animations.animateRotationAmount = new Vector3[0];

		int muzzles = w.body == Weapon.Body.dual ? 2 : 1;
		wc.muzzlePosition = new Transform[muzzles];
		wc.muzzleFlashes = new GameObject[muzzles];
		for (int i = 0; i < muzzles; i++) {
			wc.muzzlePosition[i] = Wire.Make("Muzzle" + i, model).transform;
			// One muzzle sits at x 0.3; two sit at x -0.4 and 0.4.
			wc.muzzlePosition[i].localPosition = new Vector3(muzzles == 1 ? 0.3f : i * 0.8f - 0.4f, -0.3f, 1f);
			wc.muzzleFlashes[i] = Wire.Make("Flash", wc.muzzlePosition[i]);
			// Flashes start hidden until a shot shows them.
			wc.muzzleFlashes[i].SetActive(false);
		}
		// Dual bodies alternate shots between their two muzzles.
		wc.alternatingFire = muzzles > 1;
		wc.weaponType = projectile ? WeaponController.WeaponType.projectile : WeaponController.WeaponType.hitscan;
		wc.trajectoryHitMask = Walls | OtherPlayers;
		_go.GetComponent<HitscanController>().hitscanHitMask = Walls | OtherPlayers;
		// Float division: a reloadStat of 50 gives 1 + 2 = 3 seconds.
		wc.reloadTime = 1 + 100f / w.reloadStat;
		if (projectile) {
			// Integer division: a clipsizeStat of 9 gives 3; 4 gives 1, which the Max raises to 2.
			wc.clipSize = Mathf.Max(2, w.clipsizeStat / 3);
			wc.fireRate = w.firerateStat * 3;
			wc.projectileMaxDamage = w.damageStat;
			wc.projectileType = grenade ? WeaponController.ProjectileType.grenade : WeaponController.ProjectileType.rocket;
			// Rockets fly on their own power without gravity; grenades are thrown and then fall.
			wc.isSelfPowered = !grenade;
			wc.affectedByGravity = grenade;
			wc.selfPoweredVelocity = 30;
			wc.launcherPoweredVelocity = 20; // an impulse: 20 m/s
		} else {
			wc.clipSize = w.clipsizeStat;
			wc.fireRate = w.firerateStat * 10;
			// Integer division: a damageStat of 25 gives 12.
			wc.hitscanDamage = w.damageStat / 2;
			wc.hitscanDamageDropoff = 0.1f;
		}
		// Runs after the muzzles are set, so those non-empty arrays are skipped and only the empty
		// sound fields get blank children.
		Wire.Fill(wc); // reload and fire sounds
	}

	static void Projectile (GameObject _go)
	{
		// No gravity here, so every fall comes from the weapon's settings, not the body.
		_go.AddComponent<Rigidbody>().useGravity = false;
		BoxCollider box = _go.AddComponent<BoxCollider>();
		// A 0.3 trigger cube: hits are reported as triggers, not as physical contact.
		box.isTrigger = true;
		box.size = Vector3.one * 0.3f;
		_go.AddComponent<ProjectileMotor>();
		_go.AddComponent<ProjectileSetup>();
		ProjectileCollision collision = _go.GetComponent<ProjectileCollision>();
		collision.collisionMask = Walls | OtherPlayers;
		// Players is 1536, both player layers, so a blast also reaches the local player; only
		// walls block it.
		collision.explosionMask = Players;
		collision.explosionBlockingMask = Walls;
		collision.explosionRadius = 3f;
		// The player's middle matches the player box's centre at y = 1.
		collision.playerMiddle = new Vector3(0, 1, 0);
		collision.explosionEffectType = Pool.ObjectType.explosion_impact_default;
	}
}
