using UnityEngine;

public class ProjectileMotor : MonoBehaviour {

	// If self powered, we use the _selfPoweredVelocity variable to determine the velocity of the projectile. Otherwise we use the _launcherPoweredVelocity variable which then adds force at instantiate.

	private Transform t;
	private Rigidbody rb;
	[HideInInspector]
	public bool isSelfPowered;
	[HideInInspector]
	public float selfPoweredVelocity;
	[HideInInspector]
	public float launcherPoweredVelocity;
	[HideInInspector]
	public bool affectedByGravity;
	private bool canFly;


	/// <summary>
	/// Rigidbody is required on this object; rb is used unchecked in OnEnable.
	/// </summary>
	protected void Awake () {
		t = transform;
		rb = GetComponent<Rigidbody>();
	}

	protected void OnEnable () {
		canFly = false;
		// Settings are read on enable, so SetupMotor must run before the object is activated.
		rb.useGravity = affectedByGravity;
		// Clears velocity left over from the pooled instance's previous flight.
		rb.velocity = Vector3.zero;
		rb.angularVelocity = Vector3.zero;
		PerformInitialProjectileMovement();
		canFly = true;
	}

	protected void FixedUpdate () {
		PerformProjectileMovement();
	}

	protected void PerformInitialProjectileMovement () {
		if (!isSelfPowered) {
			// Launcher-powered shots get one impulse along forward; afterwards only physics moves
			// them.
			rb.AddForce(t.forward * launcherPoweredVelocity, ForceMode.Impulse);
		}
	}

	protected void PerformProjectileMovement () {
		if (isSelfPowered && canFly) {
			// Self-powered shots are pushed each physics step along current forward at
			// selfPoweredVelocity units per second.
			rb.MovePosition(rb.position + t.forward * selfPoweredVelocity * Time.deltaTime);
		}
	}

}
