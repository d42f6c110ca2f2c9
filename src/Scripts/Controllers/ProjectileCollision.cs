/*
 * A projectile explodes on its first trigger contact with a layer in collisionMask. Only on the
 * client whose player owns the projectile, it collects targets in explosionMask within
 * explosionRadius and skips any behind explosionBlockingMask. It scales damage by inverse distance
 * and applies it through PlayerHealthFast. Every client then shows a pooled explosion effect and
 * deactivates the projectile. ProjectileSetup sets owner and explosionMaxDamage before activation,
 * and OnEnable clears hasExploded so a reused pooled object can explode again.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class ProjectileCollision : MonoBehaviour {

	protected Transform t;

	[HideInInspector]
	public PhotonPlayer owner;

	[Header("Collision options")]
	public LayerMask collisionMask;

	[Header("Explosion options")]
	public LayerMask explosionMask;
	public LayerMask explosionBlockingMask;
	public ObscuredFloat explosionRadius = 1f;
	[HideInInspector]
	public ObscuredInt explosionMaxDamage;
	public ObscuredFloat selfDamageMultiplier = 0.25f;
	public Vector3 playerMiddle;

	[Space(10)]
	public Pool.ObjectType explosionEffectType;

	protected bool hasExploded;


	protected void Start () {
		t = transform;

	}

	protected void OnEnable () {
		hasExploded = false;
	}

	public void OnTriggerEnter (Collider col) {
		if (hasExploded) {
			return;
		}
		
		// Layer test against the mask's bits; for example, layer 9 checks bit 1 << 9 = 512.
		if ((collisionMask.value & (1 << col.gameObject.layer)) != 0) {
			Explode();
			hasExploded = true;
		}
		
	}


	protected void Explode () {
		bool doDamage = true;
		// Explosion radius 
		if (owner != PhotonNetwork.player) {
			// Damage is worked out only on the owner's client; other clients just show the effect.
			doDamage = false;
		}
		if (doDamage) {
			// A cast distance of zero turns the sphere cast into a check for colliders within
			// explosionRadius of the projectile.
			RaycastHit[] hitInfos = Physics.SphereCastAll(t.position, explosionRadius, t.forward, 0, explosionMask);
			
			for (int i = 0; i < hitInfos.Length; i++) {
				// Reset for each hit, because the team check below may clear it for the previous
				// target.
				doDamage = true;
				float distance = Vector3.Distance(t.position, hitInfos[i].transform.position + playerMiddle);
				if (!HitBlocked(distance, hitInfos[i])) {
					// A lower bound of 1 keeps damage at or below explosionMaxDamage; for example,
					// 100 max damage gives 25 at distance 4 and 100 at distance 0.5.
					distance = Mathf.Clamp(distance, 1, float.PositiveInfinity);
					ObscuredFloat damage = explosionMaxDamage / distance;

					PhotonView photonV = hitInfos[i].transform.GetComponent<PhotonView>();
					if (photonV != null) {
						if (photonV.owner == owner) {
							// Self damage is scaled; for example, 25 * 0.25 = 6.25, which the int
							// cast later truncates to 6.
							damage *= selfDamageMultiplier;
						}
						object originalTeam;
						object currentTeam;
						// Friendly fire is skipped when both players carry the same team property
						// value, except on the owner; the property values are cast to int.
						if (owner.CustomProperties.TryGetValue(List.nw_player_key_team, out originalTeam)) {
							if (photonV.owner.CustomProperties.TryGetValue(List.nw_player_key_team, out currentTeam)) {
								if ((int)originalTeam == (int)currentTeam) {
									if (photonV.owner != owner) {
										doDamage = false;
									}
								}
							}
						}
					}

					if (doDamage) {
						PlayerHealthFast health = hitInfos[i].transform.GetComponent<PlayerHealthFast>();
						if (health != null) {
							// Damage is passed as a negative change, and the cast drops the
							// fraction, so damage below 1 does nothing.
							health.ModifyHealth(-(int)damage, owner, t.position);
						}
					}
				}
			}
		}
		

		// Explosion effect
		GameObject exp = Pool.current.GetObject(explosionEffectType);
		exp.transform.position = t.position + new Vector3(0, 0.2f, 0);
		exp.SetActive(true);

		// Destroy self
		gameObject.SetActive(false);
	}

	protected bool HitBlocked (float _distance, RaycastHit _hit) {
		Vector3 direction = ((_hit.transform.position + new Vector3(0, 1.5f, 0)) - t.position);
		// Any blocking collider between the projectile and a point 1.5 units above the target's
		// origin shields that target completely.
		if (Physics.Raycast(t.position, direction, direction.magnitude, explosionBlockingMask)) {
			// blocked by wall or something
			return true;
		}
		return false;
	}

}
