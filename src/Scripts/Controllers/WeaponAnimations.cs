/*
 * Rotates each animateRotationObjects entry by the matching animateRotationAmount, in degrees per
 * second. It spins all the time, or, with spinOnlyWhenFired, only for spinTime after the last
 * FiredWeapon call.
 */
using UnityEngine;

public class WeaponAnimations : MonoBehaviour {

	[Header ("Rotation Animation")]
	public Transform[] animateRotationObjects;
	public Vector3[] animateRotationAmount;

	[Header ("Animation Variables")]
	public bool spinOnlyWhenFired;
	public float spinTime;

	private float spinUntil;
	private float loadoutSpinDelay = 1f;

	
	private void Update () {
		if (Time.time < spinUntil || !spinOnlyWhenFired) {
			for (int i = 0; i < animateRotationObjects.Length; i++) {
				animateRotationObjects[i].Rotate(animateRotationAmount[i] * Time.deltaTime);
			}
		}
	}


	public void FiredWeapon () {
		spinUntil = Time.time + spinTime;
	}

	public void StartSpin () {
		if (spinOnlyWhenFired) {
			FiredWeapon();
			// Calls itself again every loadoutSpinDelay seconds, extending the spin window each
			// time.
			Invoke("StartSpin", loadoutSpinDelay);
		}
	}

}
