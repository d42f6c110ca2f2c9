/*
 * Tilts the thruster toward the direction of travel. Each frame it measures the body's
 * displacement since the last frame in local space and clamps x and z to ±0.2. It then slerps the
 * thruster's local rotation toward pitch z*tiltAngle and roll -x*tiltAngle, keeping its current
 * yaw.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerThruster : Photon.MonoBehaviour {
	
	public Transform thruster;
	private Transform t;

	public float tiltAngle;
	
	public float smoothSpeed;
	
	private float maxRelativeVelocity = .2f;
	
	protected Vector3 lastPosition;

	protected void Start ()
	{
		t = transform;
	}

	protected void Update () 
	{	
		
		// This is per-frame displacement, not per second, so the tilt depends on frame rate;
		// lastPosition starts at the origin, so the first frame can hit the clamp.
		Vector3 velocity = t.position - lastPosition;

		Vector3 relativeVelocity = t.InverseTransformDirection(velocity);
		relativeVelocity = new Vector3(Mathf.Clamp(relativeVelocity.x, -maxRelativeVelocity, maxRelativeVelocity), 0, Mathf.Clamp(relativeVelocity.z, -maxRelativeVelocity, maxRelativeVelocity));
		
		Quaternion newRotation = Quaternion.Euler(relativeVelocity.z * tiltAngle, thruster.localEulerAngles.y, -relativeVelocity.x * tiltAngle);

		thruster.localRotation = Quaternion.Slerp(thruster.localRotation, newRotation, Time.deltaTime * smoothSpeed);

		lastPosition = t.position;

	}
}
