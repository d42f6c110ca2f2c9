/*
 * Moves the main camera smoothly toward a target pose. LerpCameraFromTo snaps the camera to a
 * start pose and stores the target and speeds. Update then closes a deltaTime*speed fraction of
 * the remaining gap each frame, so the motion slows as it nears the target. Start records the
 * scene's initial camera pose as the overview pose that other scripts return to.
 */
using UnityEngine;

public class PlayerViewController : MonoBehaviour {

	public static PlayerViewController current;

	[HideInInspector] public Transform mainCam;

	public float cameraSpeedPositionStandard = 1;
	public float cameraSpeedRotationStandard = 1;

	protected float cameraSpeedPosition;
	protected float cameraSpeedRotation;

	[HideInInspector] public Vector3 originalCameraPos;
	[HideInInspector] public Quaternion originalCameraRot;

	protected Vector3 targetPos;
	protected Quaternion targetRot;

	protected void Start () {
		current = this;

		mainCam = Camera.main.transform;

		originalCameraPos = mainCam.position;
		originalCameraRot = mainCam.rotation;

		// The target is the current pose, so Update holds the camera still until another call.
		LerpCameraFromTo (originalCameraPos, originalCameraRot, originalCameraPos, originalCameraRot, cameraSpeedPositionStandard, cameraSpeedRotationStandard);

		//Assign Active Camera value
		Values.CameraActive = Camera.main;
	}

	public void LerpCameraFromTo (Vector3 _fromPos, Quaternion _fromRot, Vector3 _toPos, Quaternion _toRot, float _posSpeed, float _rotSpeed) {

		mainCam.position = _fromPos;
		mainCam.rotation = _fromRot;

		targetPos = _toPos;
		targetRot = _toRot;

		cameraSpeedPosition = _posSpeed;
		cameraSpeedRotation = _rotSpeed;

	}

	protected void Update () {

		// Speed 2 at 60 fps covers about 3.3% of the remaining distance per frame, so the target
		// is approached but never exactly reached.
		mainCam.position = Vector3.Lerp (mainCam.position, targetPos, Time.deltaTime * cameraSpeedPosition);

		mainCam.rotation = Quaternion.Lerp (mainCam.rotation, targetRot, Time.deltaTime * cameraSpeedRotation);

	}

}
