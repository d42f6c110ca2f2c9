/*
 * Kicks the weapon back along local Z by a random amount on AddRecoil. Each frame it eases back to
 * its starting Z with SmoothDamp, leaving X and Y alone.
 */
using UnityEngine;

public class WeaponRecoil : MonoBehaviour {

	protected Transform t;
	protected Vector3 originalPos;


	[Header ("Recoil")]
	public float minRecoilAmountZ;
	public float maxRecoilAmountZ;

	[Space (5)]
	public float recoilRecoverTimeZ;

	protected float currentRecoilZPos, currentRecoilZPosVel;

	
	protected void Start () {
		t = transform;
		originalPos = t.localPosition;
		currentRecoilZPos = originalPos.z;
	}


	public void AddRecoil () {
		// Replaces rather than adds to the recoil; for example, rest z 0.5 with range 0.05 to 0.1
		// gives a z between 0.4 and 0.45.
		currentRecoilZPos = originalPos.z - Random.Range(minRecoilAmountZ, maxRecoilAmountZ);
	}

	protected void Update () {
		MoveWeapon();
	}

	protected void MoveWeapon () {
		currentRecoilZPos = Mathf.SmoothDamp(currentRecoilZPos, originalPos.z, ref currentRecoilZPosVel, recoilRecoverTimeZ);
		t.localPosition = new Vector3(t.localPosition.x, t.localPosition.y, currentRecoilZPos);
	}

}
