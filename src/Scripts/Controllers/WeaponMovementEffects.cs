/*
 * Sways the weapon model from input on each physics step. MoveWeapon offsets positionTransform
 * from its starting local position by strafe, forward and either mouse-Y or vertical-velocity
 * input. It clamps each axis and eases toward the target with SmoothDamp. RotateWeapon tilts every
 * rotationTransforms entry around Z from mouse-X or strafe input. Start records the rest position
 * that all offsets are measured from, so it must run before the first FixedUpdate. WeaponSetup
 * enables this only for the local player's weapon.
 */
using UnityEngine;

public class WeaponMovementEffects : MonoBehaviour {

	[Header ("References")]
	public Transform[] rotationTransforms;
	public Transform positionTransform;

	protected Transform t;
	protected float smoothRotationZ;
	protected Vector3 originalPos;
	/// <summary>
	/// The smoothed position per axis and, on the next line, SmoothDamp's velocity state; both must
	/// persist between steps.
	/// </summary>
	protected float currentXPos, currentYPos, currentZPos;
	protected float currentXPosVel, currentYPosVel, currentZPosVel;

	[Header ("Weapon rotation")]
	public float tiltAngleZHorizontal = 5f;
	public float tiltAngleZMouseX = 5;
	public float rotationSpeed = 3f;
	public float smoothRotationSpeed = 10f;

	[Header ("Weapon position")]
	public float maxVelocityToUse = 0.1f;

	[Space (5)]
	public float offsetXAmount = 0.2f;
	public float offsetYAmountVertical = 0.2f;
	public float offsetYAmountMouseY = 2f;
	public float offsetZAmount = 0.2f;

	[Space (5)]
	public float offsetSpeedX = 0.1f;
	public float offsetSpeedY = 1.5f;
	public float offsetSpeedZ = 0.1f;

	[Space (5)]
	public float clampOffsetX = 0.2f;
	public float clampOffsetY = 0.2f;
	public float clampOffsetZ = 0.2f;



	protected void Start () {
		t = transform;
		originalPos = positionTransform.localPosition;
		currentXPos = originalPos.x;
		currentYPos = originalPos.y;
		currentZPos = originalPos.z;
	}

	protected void FixedUpdate () {
		MoveWeapon();
		RotateWeapon();
	}

	protected void MoveWeapon () {
		
		// Inputs
		float offsetX = Inputs.Horizontal * offsetXAmount;

		float offsetZ = Inputs.Vertical * offsetZAmount;

		// When the velocity on the Y-axis is slow enough, we use the mouse input, otherwise we use the velocity to calculate the offsetY.
		float offsetY;
		// Below maxVelocityToUse, mouse Y drives the offset; otherwise the offset runs against
		// vertical velocity. For example, VelocityY 2 with amount 0.2 gives -0.4, which is clamped
		// to -0.2.
		if (Mathf.Abs(Values.VelocityY) < maxVelocityToUse) {
			float inMouseY = Inputs.MouseY;
			// Mouse input is capped at ±1, so the offset is at most offsetYAmountMouseY before
			// clamping.
			inMouseY = Mathf.Clamp(inMouseY, -1, 1);
			offsetY = inMouseY * offsetYAmountMouseY;
		} else {
			offsetY = -Values.VelocityY * offsetYAmountVertical;
		}

		// Clamping
		offsetX = Mathf.Clamp(offsetX, -clampOffsetX, clampOffsetX);
		offsetY = Mathf.Clamp(offsetY, -clampOffsetY, clampOffsetY);
		offsetZ = Mathf.Clamp(offsetZ, -clampOffsetZ, clampOffsetZ);

		Vector3 newWeaponPosition = new Vector3(originalPos.x + offsetX, originalPos.y + offsetY, originalPos.z + offsetZ);

		// Each offsetSpeed is SmoothDamp's rough time in seconds to reach the target on that axis.
		currentXPos = Mathf.SmoothDamp(currentXPos, newWeaponPosition.x, ref currentXPosVel, offsetSpeedX);
		currentYPos = Mathf.SmoothDamp(currentYPos, newWeaponPosition.y, ref currentYPosVel, offsetSpeedY);
		currentZPos = Mathf.SmoothDamp(currentZPos, newWeaponPosition.z, ref currentZPosVel, offsetSpeedZ);
		positionTransform.localPosition = new Vector3(currentXPos, currentYPos, currentZPos);
	}

	protected void RotateWeapon () {
		float smoothInputHorRot;

		// If there is no mouse X input, we use the horizontal input instead for the tilt calculation
		if (Inputs.MouseX == 0) {
			smoothInputHorRot = Inputs.Horizontal * tiltAngleZHorizontal;
		} else {
			float inMouseX = Inputs.MouseX;
			inMouseX = Mathf.Clamp(inMouseX, -1, 1);
			smoothInputHorRot = inMouseX * tiltAngleZMouseX;
		}

		// Inside FixedUpdate, deltaTime is the fixed step; for example, 0.02 * 10 moves the tilt
		// 20% toward its target each step.
		smoothRotationZ = Mathf.Lerp(smoothRotationZ, smoothInputHorRot, Time.deltaTime * smoothRotationSpeed);

		foreach (Transform trans in rotationTransforms) {
			Vector3 eulerAngles = trans.rotation.eulerAngles;
			// Keeps the world X and Y angles and replaces Z with the negated tilt.
			Quaternion newRotation = Quaternion.Euler(eulerAngles.x, eulerAngles.y, -smoothRotationZ);
			trans.rotation = Quaternion.Slerp(trans.rotation, newRotation, Time.deltaTime * rotationSpeed);
		}
	}
}
