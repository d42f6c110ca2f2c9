/*
 * Prepares a pooled projectile before it is activated. SetupProjectile places it, puts it on layer
 * 14 for the local player's shots or layer 15 for everyone else's, and hands owner and damage to
 * ProjectileCollision. SetupMotor copies the movement settings to ProjectileMotor. Both calls have
 * to come before SetActive(true), because ProjectileMotor reads its settings in OnEnable.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(ProjectileCollision))]
public class ProjectileSetup : MonoBehaviour {

	protected ProjectileCollision projectileCollision;
	protected ProjectileMotor motor;
	protected Transform t;


	protected void Awake () {
		t = transform;
		projectileCollision = GetComponent<ProjectileCollision>();
		motor = GetComponent<ProjectileMotor>();
	}


	public void SetupProjectile (int _damage, Vector3 _pos, Quaternion _rot, PhotonPlayer _projectileOwner) {
		if (PhotonNetwork.player == _projectileOwner) {
			gameObject.layer = 14;
		} else {
			gameObject.layer = 15;
		}

		t.rotation = _rot;
		t.position = _pos;
		projectileCollision.owner = _projectileOwner;
		projectileCollision.explosionMaxDamage = _damage;
	}


	public void SetupMotor (bool _selfPowered, float _selfPoweredVelocity, float _launcherPoweredVelocity, bool _affectedByGravity) {
		motor.isSelfPowered = _selfPowered;
		motor.selfPoweredVelocity = _selfPoweredVelocity;
		motor.launcherPoweredVelocity = _launcherPoweredVelocity;
		motor.affectedByGravity = _affectedByGravity;
	}

}
