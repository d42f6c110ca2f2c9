/*
 * Handles firing for the local player's weapon and replays shots on every client. On the owning
 * client, Update reads fire input limited by fireDelay, spends clip ammo and runs timed reloads,
 * and publishes clip and reload progress through Values. Each shot is sent as an RPC: FP spawns a
 * pooled projectile aimed where a ray along the weapon hits, and FHS runs a hitscan. Both RPCs
 * call FW for sound, muzzle flash and recoil on all clients. SetupWeapon runs once from Start; it
 * applies damage upgrades for the owner and sets child layers by ownership.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(WeaponRecoil))]
[RequireComponent(typeof(HitscanController))]
[RequireComponent(typeof(AudioSource))]
[RequireComponent(typeof(WeaponAnimations))]

public class WeaponController : Photon.MonoBehaviour {

	[Header ("References")]
	public Transform[] muzzlePosition;
	public GameObject[] muzzleFlashes;

	private Transform t;
	private WeaponRecoil weaponRecoil;
	private HitscanController hitscan;
	private WeaponAnimations animations;
	private AudioSource audioSource;

	public enum WeaponType { projectile, hitscan };
	public WeaponType weaponType;
	public enum ProjectileType { rocket, grenade };
	
	public bool alternatingFire;
	private ObscuredInt currentClip;
	private bool reloading;
	private bool canFire = true;
	private ObscuredFloat fireDelay;
	private int nextFirePosition;


	[Space (20)]
	[Header ("Projectile Variables")]
	public ObscuredInt projectileMaxDamage;
	public LayerMask trajectoryHitMask;
	public ProjectileType projectileType;

	[Space (10)]
	public bool isSelfPowered;
	public float selfPoweredVelocity;
	public float launcherPoweredVelocity;
	public bool affectedByGravity;


	[Space (10)]
	[Header ("Sounds")]
	public AudioClip[] reloadStartSounds;
	public AudioClip[] reloadDoneSounds;
	public AudioClip[] fireSounds;
	private float reloadStartTimeStamp;
	private float reloadPercentageDone;



	[Space (10)]
	[Header ("Fire Variables")]
	public ObscuredInt clipSize = 5;
	public ObscuredFloat reloadTime = 2f;
	// Rounds per minute
	public ObscuredFloat fireRate = 50;
	[Range (1, 99)]
	public int shotsPerSide = 1;
	public float trajectoryDist = 100f;


	[Space (20)]
	[Header ("Hitscan Variables")]
	public ObscuredInt hitscanDamage = 20;
	public ObscuredFloat hitscanDamageDropoff = 0.2f;
	public ObscuredInt hitscanMinDamage = 1;


	
	private void Start () {
		GetReferences();
		SetupWeapon();
	}

	private void GetReferences () {
		t = transform;
		weaponRecoil = GetComponent<WeaponRecoil>();
		hitscan = GetComponent<HitscanController>();
		animations = GetComponent<WeaponAnimations>();
		audioSource = GetComponent<AudioSource>();
	}

	private void SetupWeapon () {
		currentClip = clipSize;
		// fireRate is rounds per minute; for example, 50 gives 60 / 50 = 1.2 seconds between
		// shots.
		fireDelay = 60 / fireRate;

		int layerToSet;
		if (photonView.isMine) {
			layerToSet = 11;
			Values.ClipSize = clipSize;
			Values.ClipCurrent = currentClip;


			// Base values are captured before the loop, so each level adds a percentage of the
			// unupgraded damage instead of compounding.
			int projBaseDamage = projectileMaxDamage;
			int hitscanBaseDamage = hitscanDamage;
			object damageLevel;
			if (PhotonNetwork.player.CustomProperties.TryGetValue(List.nw_player_key_damage_level, out damageLevel)) {
				// damageLevel must not exceed the length of LoadoutList.upgrade_damage_percent,
				// which is indexed by level.
				for (int i = 0; i < (int)damageLevel; i++) {
					float addedProjDamage = projBaseDamage * 0.01f * LoadoutList.upgrade_damage_percent[i];
					// Each level adds at least 1; for example, base 20 at 3% gives 0.6, so +1,
					// while 10% gives +2.
					if (addedProjDamage < 1) {
						projectileMaxDamage += 1;
					} else {
						projectileMaxDamage += (int)addedProjDamage;
					}

					float addedHitscanDamage = hitscanBaseDamage * 0.01f * LoadoutList.upgrade_damage_percent[i];
					if (addedHitscanDamage < 1) {
						hitscanDamage += 1;
					} else {
						hitscanDamage += (int)addedHitscanDamage;
					}
				}
			}
			
		} else {
			layerToSet = 12;
		}
		// Passing true includes inactive children, so they also get the ownership layer.
		Transform[] childTransfromsW = GetComponentsInChildren<Transform>(true);
		foreach (Transform child in childTransfromsW) {
			child.gameObject.layer = layerToSet;
		}
	}

	private void Update () {
		// Remote copies act only through the RPCs.
		if (!photonView.isMine) return;
	

		// If current clip is empty, then start reloading
		if (currentClip <= 0 && !reloading) {
			// An empty clip starts a reload by itself, and the return blocks firing in that frame.
			ReloadStart();
			return;
		}

		// Fire if button down and if the gun isn't reloading and if there are bullets to be fired
		if (Inputs.Fire && canFire && currentClip > 0 && !reloading) {
			canFire = false;
			// FireDelay turns canFire back on after fireDelay seconds, which caps the fire rate.
			Invoke("FireDelay", fireDelay);
			FireWeapon();
		}

		// Start reloading if reload was pressed and if the magazine isn't already full
		if (Inputs.Reload) {
			// The reload input is consumed here, so one press starts at most one reload.
			Inputs.Reload = false;
			if (currentClip < clipSize && !reloading) {
				ReloadStart();
			}
		}

		if (reloading) {
			// for UI-indicator of the reload time
			reloadPercentageDone = (Time.time - reloadStartTimeStamp) / reloadTime;
		} else {
			reloadPercentageDone = 0;
		}

		Values.ReloadPercentage = reloadPercentageDone;
	}

	private void ReloadStart () {
		audioSource.PlayOneShot(reloadStartSounds[Random.Range(0, reloadStartSounds.Length)]);
		reloadStartTimeStamp = Time.time;
		reloading = true;
		Invoke("ReloadDone", reloadTime);
	}

	private void ReloadDone () {
		audioSource.PlayOneShot(reloadDoneSounds[Random.Range(0, reloadDoneSounds.Length)]);
		currentClip = clipSize;
		reloading = false;

		if (photonView.isMine) {
			Values.ClipCurrent = currentClip;
		}
	}

	private void FireDelay () {
		canFire = true;
	}
	

	// Projectile or hitscan weapon
	// Using raycast originating from the middle of the screen to determine where the crosshair is pointing.
	// I then determine where the player should aim the gun in order to hit at the specific point the middle of the screen is pointing at.
	private void FireWeapon () {
		if (alternatingFire) {
			// Alternating fire spends shotsPerSide rounds, otherwise one per muzzle. The clip can
			// drop below zero, and the <= 0 check in Update then reloads.
			currentClip = currentClip - shotsPerSide;
		} else {
			currentClip = currentClip - muzzlePosition.Length;
		}

		Events.EventFired();

		if (photonView.isMine) {
			Values.ClipCurrent = currentClip;
		}

		if (!alternatingFire) {
			for (int i = 0; i < muzzlePosition.Length; i++) {
				FireEachShot(i);
			}
		} else {
			// Cycles through the muzzles; for example, 3 muzzles with shotsPerSide 2 fire 0,1 and
			// then 2,0.
			for (int i = 0; i < shotsPerSide; i++) {
				FireEachShot(nextFirePosition);
				nextFirePosition++;
				if (nextFirePosition > muzzlePosition.Length - 1) {
					nextFirePosition = 0;
				}
			}
		}
		
	}

	// Determines if the shot is a projectile or hitscan and aims the weapon.
	void FireEachShot (int _muzzlePosIndex) {
		if (weaponType == WeaponType.projectile) {
			RaycastHit trajectoryHit;

			// The ray follows the weapon's forward direction, and each muzzle is rotated so its
			// shot converges on the hit point.
			if (Physics.Raycast(t.position, t.forward, out trajectoryHit, trajectoryDist, trajectoryHitMask)) {
				// Wall was hit
				var aimTowards = trajectoryHit.point - muzzlePosition[_muzzlePosIndex].position;
				Quaternion aimRotation = Quaternion.LookRotation(aimTowards);
				photonView.RPC("FP", PhotonTargets.All, _muzzlePosIndex, aimRotation, photonView.owner);
			} else {
				// Nothing within reach: aim at the point that far along the crosshair
				var aimTowards = t.position + t.forward * trajectoryDist - muzzlePosition[_muzzlePosIndex].position;
				photonView.RPC("FP", PhotonTargets.All, _muzzlePosIndex, Quaternion.LookRotation(aimTowards), photonView.owner);
			}

		} else if (weaponType == WeaponType.hitscan) {
			photonView.RPC("FHS", PhotonTargets.All, _muzzlePosIndex, photonView.owner);
		}


		animations.FiredWeapon();
	}

	// Universal firing variables for projectile and hitscan
	void FW (int _muzzlePosIndex) {
		if (audioSource != null) {
			audioSource.PlayOneShot(fireSounds[Random.Range(0, fireSounds.Length)]);
		}

		// A muzzle index with no matching flash falls back to the first flash.
		if (muzzleFlashes.Length > 0) {
			if (muzzleFlashes.Length <= _muzzlePosIndex) {
				muzzleFlashes[0].SetActive(true);
			} else {
				muzzleFlashes[_muzzlePosIndex].SetActive(true);
			}
		}

		weaponRecoil.AddRecoil();
	}

	[PunRPC]
	// Spawn projectile
	private void FP (int _muzzlePosIndex, Quaternion _rot, PhotonPlayer _owner) {
		// Indices arrive over the network, so out-of-range values are ignored before any array
		// access.
		if (!IsValidMuzzleIndex(_muzzlePosIndex)) {
			return;
		}
		FW(_muzzlePosIndex);

		GameObject proj;
		if (projectileType == ProjectileType.rocket) {
			proj = Pool.current.GetObject(Pool.ObjectType.rocket);
		} else {
			proj = Pool.current.GetObject(Pool.ObjectType.grenade);
		}
		ProjectileSetup projectileSetup = proj.GetComponent<ProjectileSetup>();
		// Remote copies pass unupgraded damage, but ProjectileCollision applies damage only on the
		// owner's client, where the upgraded value is set.
		projectileSetup.SetupProjectile(projectileMaxDamage, muzzlePosition[_muzzlePosIndex].position, _rot, photonView.owner);
		projectileSetup.SetupMotor(isSelfPowered, selfPoweredVelocity, launcherPoweredVelocity, affectedByGravity);
		// Activated last, because ProjectileMotor applies its launch in OnEnable.
		projectileSetup.gameObject.SetActive(true);
	}

	[PunRPC]
	// Hitscan
	private void FHS (int _muzzlePosIndex, PhotonPlayer _owner) {
		if (!IsValidMuzzleIndex(_muzzlePosIndex)) {
			return;
		}
		FW(_muzzlePosIndex);
		hitscan.Hitscan(hitscanDamage, hitscanDamageDropoff, hitscanMinDamage, photonView.owner);
	}

	private bool IsValidMuzzleIndex (int _muzzlePosIndex) {
		return _muzzlePosIndex >= 0 && _muzzlePosIndex < muzzlePosition.Length;
	}

	
}
