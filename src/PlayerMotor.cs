/*
 * Drives a CharacterController from inputs stored by the public setters, applied in FixedUpdate as
 * movement, then body rotation, then head rotation. Movement keeps a running "gravity" vector. It
 * gathers downward speed while airborne and resets to zero on the ground. Jump and added force
 * overwrite parts of it once and are then cleared, so each acts as a one-shot impulse. Head pitch
 * is summed and clamped to plus or minus headRotationLimitX.
 */
using UnityEngine;

public class PlayerMotor : MonoBehaviour {
	
	protected Transform t;
	protected CharacterController cc;
	
	public Transform head;
	
	protected Vector3 playerVelocity;
	protected Vector3 playerJumpForce;
	protected Vector3 playerAddedForce;
	protected Vector3 playerRotation;
	
	protected float headRotationX;
	
	protected float currentHeadRotationX;
	
	public float headRotationLimitX;
	
	protected Vector3 gravity;
	
	[@HideInInspector]
	public bool grounded;
	
	protected void Start () {
		
		//Caching the transform and the CharacterController recieved from the prefab
		t = transform;
		cc = GetComponent <CharacterController>();
		
	}

	public void MovePlayer (Vector3 _velocity) {

		playerVelocity = _velocity;

	}

	public void MovePlayerJump (Vector3 _jumpforce) {

		playerJumpForce = _jumpforce;

	}

	public void MovePlayerForce (Vector3 _addedForce) {
	
		playerAddedForce = _addedForce;

	}
	
	public void RotatePlayer (Vector3 _rotation) {

		playerRotation = _rotation;

	}
	
	public void RotateCamera (float _rotation) {

		headRotationX = _rotation;

	}
	
	/// <summary>
	/// Cancels only the vertical speed built up in gravity; horizontal drift is kept, and falling
	/// restarts from rest on the next airborne tick.
	/// </summary>
	public void HitHead () {
		
		gravity.y = 0;
		
	}
	
	public void FixedUpdate () {

		PerformPlayerMovement();
		PerformPlayerRotation();
		PerformCameraRotation();
		
	}
	
	protected void PerformPlayerMovement () {
		
		if (!cc.isGrounded){
			
			// While airborne, x and z decay toward zero by a factor of deltaTime*0.5 each tick and
			// y gains Physics.gravity.y*deltaTime; at a 0.02 s step with gravity -9.81, y drops by
			// about 0.196 per tick.
			gravity = new Vector3(Mathf.Lerp(gravity.x, 0, Time.deltaTime * 0.5f), gravity.y + Physics.gravity.y * Time.deltaTime, Mathf.Lerp(gravity.z, 0, Time.deltaTime * 0.5f));
			
		}
		else {

			gravity = Vector3.zero;
			
		}
		
		if (playerJumpForce != Vector3.zero){

			gravity.y = playerJumpForce.y;

			playerJumpForce = Vector3.zero;

		}
		
		if (playerAddedForce != Vector3.zero){
			
			gravity.x = playerAddedForce.x;
			gravity.z = playerAddedForce.z;

			// The vertical part of an added force applies only on the ground; in the air only x
			// and z are replaced.
			if (cc.isGrounded) gravity.y = playerAddedForce.y;
			
			playerAddedForce = Vector3.zero;
			
		}
		
		// The sum is stored back into playerVelocity, so it returns to the caller's value only
		// when MovePlayer is called again.
		playerVelocity += gravity;

		cc.Move(playerVelocity * Time.deltaTime);
	}
	
	protected void PerformPlayerRotation () {

		t.Rotate(playerRotation);

	}
	
	protected void PerformCameraRotation () {

		if (head != null)
		{

			currentHeadRotationX -= headRotationX;
			// Example with limit 80: current 78 and input -5 gives 83, clamped to 80.
			currentHeadRotationX = Mathf.Clamp(currentHeadRotationX, -headRotationLimitX, headRotationLimitX);

			head.localEulerAngles = new Vector3(currentHeadRotationX, 0, 0);

		}
	}

}
