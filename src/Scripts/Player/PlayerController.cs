/*
 * Drives a locally controlled character on every physics step. Each step it reads input, picks the
 * look sensitivity (lowered while the camera ray rests on a network player), tracks grounding and
 * air time, then hands jump, movement and rotation values to PlayerMotor. Start reads the jump
 * upgrade count from Prefs, which sets the number of jumps allowed and grows both jump forces.
 * Sensitivity is recomputed on start and whenever Settings broadcasts one of three keys. Grounding
 * is sampled first in each step so every later check sees the same value, and lastGrounded is
 * saved last for the next step's landing check.
 */
using UnityEngine;
using System.Collections.Generic;
using Beebyte.Obfuscator;
using CodeStage.AntiCheat.ObscuredTypes;

[RequireComponent(typeof(PlayerMotor))]
public class PlayerController : MonoBehaviour {

    private PlayerMotor motor;
    private PlayerHealthFast health;
    private Transform t;
    private CharacterController cc;

    public AudioSource audioSourceJump;
    public AudioSource audioSourceLand;

    [Header("Movement")]
    public Vector3 defaultVelocity;
    public ObscuredFloat movementSpeedGrounded = 10f;
    public ObscuredFloat movementSpeedFlying = 3f;
    /// <summary>
    /// While airborne this vector also takes in the player's steering and is clamped, so it carries
    /// the momentum from the ground into the air.
    /// </summary>
    Vector3 lastGroundedMovement; // Is set to the last known grounded velocity,

    [Header("Looking")]
    private float lookSensitivity;
    private float lookSensitivityFire;
    private float currentSensitivity;

    [Header("Aim Assist")]
    public Transform playerCam;
    public LayerMask aimAssistMask;
    private float aimAssistAmount;
    public float aimAssistMaxDist = 20f;
    public int networkPlayerLayer;

    [Header("Jumping")]
    public ObscuredFloat jumpForceOne = 1000f;
    public ObscuredFloat jumpForceTwo = 1000f;
    private float currentJumpForce;
    private int jumpsLeft;
    private int maxJumps;
    private bool canJump;
    /// <summary>
    /// Seconds after a jump before JumpDelay re-enables jumping, even if the button is still held.
    /// </summary>
    private float jumpDelay = 0.5f;
    public AudioClip[] jumpSounds;
    public AudioClip[] landingSounds;

    [Header("Ground check")]
    private bool grounded;
    private bool lastGrounded;
    private float airTime;
    public float airTimeMin;

    private float lastPositionY;
    private float lastVelocity;

    void Start () {
        motor = GetComponent<PlayerMotor>();
        health = GetComponent<PlayerHealthFast>();
        cc = GetComponent<CharacterController>();
        t = transform;

        // One upgrade only strengthens the jump; two or more also allow a second jump in the air.
        int upgrades = Prefs.GetInt(LoadoutList.upgrade_jump_key);
        if(upgrades > 1) {
            maxJumps = 2;
        }
        else {
            maxJumps = 1;
        }

        // Each level compounds on the already raised force: with 1000 and two entries of 10
        // percent, 1000 becomes 1100, then 1210. The percent array must have at least as many
        // entries as the stored upgrade count.
        for (int i = 0; i < upgrades; i++) {
                jumpForceOne += (float)jumpForceOne * 0.01f * LoadoutList.upgrade_jump_amount_percent[i];
                jumpForceTwo += (float)jumpForceTwo * 0.01f * LoadoutList.upgrade_jump_amount_percent[i];
        }

        jumpsLeft = maxJumps;
        canJump = true;

        SetSensitivity();
    }

    /// <summary>
    /// Subscribing and unsubscribing in pairs keeps a disabled controller from reacting to settings
    /// changes.
    /// </summary>
    void OnEnable() {
        Settings.onApplySettings += ApplySettings;
    }

    void OnDisable() {
        Settings.onApplySettings -= ApplySettings;
    }

    private void ApplySettings(string _setting) {
        if (_setting == SettingsList.controls_sens_key || _setting == SettingsList.controls_sens_fire_key || _setting == SettingsList.gameplay_aim_assist_key) {
            SetSensitivity();
        }
    }

    /// <summary>
    /// Sensitivity grows as v·√v after scaling by List.sensitivity_modifier, so a scaled value of 4
    /// gives 8 and 9 gives 27; fine settings stay gentle and high ones rise steeply.
    /// </summary>
    private void SetSensitivity() {
        int sensitivity = Prefs.GetInt(SettingsList.controls_sens_key);
        int sensitivityFire = Prefs.GetInt(SettingsList.controls_sens_fire_key);
        sensitivity = sensitivity * List.sensitivity_modifier;
        sensitivityFire = sensitivityFire * List.sensitivity_modifier;
        float sensitivityCalculated = Mathf.Sqrt(sensitivity) * sensitivity;
        float sensitivityFireCalculated = Mathf.Sqrt(sensitivityFire) * sensitivityFire;
        lookSensitivity = sensitivityCalculated;
        lookSensitivityFire = sensitivityFireCalculated;
        // Used as a fraction in FixedUpdate: 0.25 leaves 75% of the look speed while aiming at a
        // player.
        aimAssistAmount = Prefs.GetFloat(SettingsList.gameplay_aim_assist_key);
    }

    public void AddExplosionForce(Vector3 _force) {
        motor.MovePlayerForce(_force);
    }

    /// <summary>
    /// Touching anything tagged "terrain" sends a huge negative amount, which ModifyHealth clamps
    /// to zero; the local player is passed as attacker.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit _hit) {
        if (_hit.transform.CompareTag("terrain")) {
            health.ModifyHealth(-99999, PhotonNetwork.player, _hit.point);
        }
    }

    /// <summary>
    /// The sensitivity is rebuilt from scratch each step, so the aim assist reduction never
    /// accumulates.
    /// </summary>
    void FixedUpdate() {
        if (Inputs.Fire) {
            currentSensitivity = lookSensitivityFire;
        }
        else {
            currentSensitivity = lookSensitivity;
        }

        #region Aimassist
        RaycastHit hit;
        // No ray is cast when aim assist is off; the hit counts only if its object sits on
        // networkPlayerLayer.
        if (aimAssistAmount > 0 && Physics.Raycast(playerCam.position, playerCam.forward, out hit, aimAssistMaxDist, aimAssistMask)) {
            if (hit.transform.gameObject.layer == networkPlayerLayer) {
                currentSensitivity *= (1 - aimAssistAmount);
            }
        }
        #endregion

        // The order matters: grounding must be fresh before landing, jump and move checks, and
        // lastGrounded is only updated after all of them.
        Grounded();
        CalculateVelocityY();
        Shake();
        HitHead();
        motor.MovePlayerJump(Jump());
        motor.MovePlayer(InputMove() + defaultVelocity);
        motor.RotatePlayer(InputLookY());
        motor.RotateCamera(InputLookX());
        lastGrounded = grounded;
    }

    /// <summary>
    /// On the ground the input maps straight to grounded speed. In the air the flying speed is
    /// added to the stored vector, which is then clamped to the grounded speed: with 10 and 3, a
    /// stored 10 forward plus forward input gives 13, clamped back to 10, while backward input
    /// reduces it to 7.
    /// </summary>
    Vector3 InputMove() {
        Vector3 movement = Vector3.zero;

        Vector3 moveHorizontal = t.right * Inputs.Horizontal;
        Vector3 moveVertical = t.forward * Inputs.Vertical;

        if (grounded) {
            movement = (moveHorizontal + moveVertical) * movementSpeedGrounded;
            lastGroundedMovement = movement;
        }
        else {
            lastGroundedMovement += (moveHorizontal + moveVertical) * movementSpeedFlying;
            lastGroundedMovement = Vector3.ClampMagnitude(lastGroundedMovement, movementSpeedGrounded);
            movement = lastGroundedMovement;
        }

        return movement;
    }

    /// <summary>
    /// Touching the ground restores all jumps each step.
    /// </summary>
    Vector3 Jump() {
        if (grounded) {
            jumpsLeft = maxJumps;
            canJump = true;
        }

        // Makes it impossible to hold jump button to jump up every jump
        if (!Inputs.Jump) {
            canJump = true;
        }

        // The button must have been released, or the delay must have expired, since the last jump.
        if (Inputs.Jump && jumpsLeft > 0 && canJump) {
            // Choose random sound
            audioSourceJump.PlayOneShot(jumpSounds[Random.Range(0, jumpSounds.Length)]);

            // Choose jump force
            if (jumpsLeft == 1 && maxJumps > 1) {
                currentJumpForce = jumpForceTwo;
            }
            else if (jumpsLeft == 2 || maxJumps == 1) {
                currentJumpForce = jumpForceOne;
            }

            Vector3 jumpVector = Vector3.up * currentJumpForce;
            jumpsLeft--;
            canJump = false;
            // Invoke finds JumpDelay by its name string, so that method's name must stay as
            // written.
            Invoke("JumpDelay", jumpDelay);
            return jumpVector;
        }
        return Vector3.zero;
    }

    /// <summary>
    /// Horizontal mouse turns the body about Y only; under FixedUpdate, Time.deltaTime gives the
    /// fixed step.
    /// </summary>
    Vector3 InputLookY() {
        float _mouseX = Inputs.MouseX * Time.timeScale * Time.deltaTime;
        Vector3 _rotation = new Vector3(0, _mouseX, 0) * currentSensitivity;
        return _rotation;
    }

    /// <summary>
    /// Vertical mouse goes to the camera pitch rather than the body.
    /// </summary>
    float InputLookX() {
        float _mouseY = Inputs.MouseY * currentSensitivity * Time.timeScale *  Time.deltaTime;
        return _mouseY;
    }

    /// <summary>
    /// Reacts only when the last move touched something above and the controller is still rising.
    /// </summary>
    void HitHead() {
        if(((cc.collisionFlags & CollisionFlags.Above) != 0)) {
            if (cc.velocity.y > 0) { 
                motor.HitHead();
            }
        }
    }

    void Grounded() {
        grounded = cc.isGrounded;
    }

    /// <summary>
    /// A landing is a grounded step after an airborne one whose flight lasted longer than
    /// airTimeMin. airTime is read before it is reset, so it holds the length of the flight that
    /// just ended.
    /// </summary>
    void Shake() {
        if (grounded && !lastGrounded && airTime > airTimeMin) {
            Events.EventShake();
            audioSourceLand.PlayOneShot(landingSounds[Random.Range(0, landingSounds.Length)]);
        }

        if (grounded) {
            airTime = 0;
        }
        else {
            airTime = airTime + Time.deltaTime;
        }
    }

    [SkipRename]
    void JumpDelay() {
        canJump = true;
    }

    /// <summary>
    /// Finite differences across steps: a rise of 0.2 over 0.02 s gives 10 units/s, and if the last
    /// step gave 8, the acceleration is |(10−8)/0.02| = 100. The first step measures from y = 0.
    /// </summary>
    void CalculateVelocityY() {
        float currentVelocity = (t.position.y - lastPositionY) / Time.deltaTime;
        float accelerationY = (currentVelocity - lastVelocity) / Time.deltaTime;
        accelerationY = Mathf.Abs(accelerationY);
        lastPositionY = t.position.y;
        lastVelocity = currentVelocity;
        Values.VelocityY = currentVelocity;
        Values.Acceleration = accelerationY;
    }
}
