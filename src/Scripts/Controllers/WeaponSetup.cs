/*
 * When enabled, turns on the weapon components by ownership. The local player's weapon gets all
 * three. Remote copies get the controller and recoil but not movement effects, so they can still
 * replay shots. Exploded turns off all three.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponController))]
[RequireComponent(typeof(WeaponRecoil))]
[RequireComponent(typeof(WeaponMovementEffects))]


public class WeaponSetup : Photon.MonoBehaviour {

	public WeaponController weaponController;
	public WeaponRecoil weaponRecoil;
	public WeaponMovementEffects weaponMovementEffects;

	protected void OnEnable () {
		if (photonView.isMine) {
			weaponController.enabled = true;
			weaponRecoil.enabled = true;
			weaponMovementEffects.enabled = true;
		} else {
			weaponController.enabled = true;
			weaponRecoil.enabled = true;
			weaponMovementEffects.enabled = false;
		}
	}

	public void Exploded () {
		weaponController.enabled = false;
		weaponRecoil.enabled = false;
		weaponMovementEffects.enabled = false;
	}
}
