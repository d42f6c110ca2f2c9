/*
 * Sequences a player's spawn and death camera moves. OnEnable calls PlayerSetup.Enable and, for
 * the owner, flies the shared camera into the player camera. It then schedules SpawnDone after
 * spawnTime, which calls PlayerSetup.Spawn. InitDeath runs PlayerSetup.Death and flies the owner's
 * camera to a kill-cam pose behind and above the body. After killCamTime, LerpToOverwatch returns
 * the camera to the saved overview pose.
 */
using UnityEngine;
using Beebyte.Obfuscator;

[RequireComponent (typeof (PlayerSetup))]
public class PlayerView : Photon.MonoBehaviour
{

	protected Transform t;
	protected PlayerSetup playerSetup;

	[Header ("Player setup")]
	public Transform playerCam;

	[Header ("Time options")]
	public float spawnTime = 3;
	public float killCamTime = 3;

	[Header ("Camera lerp options")]
	public Vector3 killcamAddedPos = new Vector3 (0,5,5);
	public Vector3 killcamAddedRot = new Vector3 (30,0,0);
	public float killcamPosSpeed = 0.3f;
	public float killcamRotSpeed = 1;

	[Space (10)]
	public float overviewOutPosSpeed = 2;
	public float overviewOutRotSpeed = 1;

	[Space (10)]
	public float overviewInPosSpeed = 5;
	public float overviewInRotSpeed = 2;

	/// <summary>
	/// Unity runs Awake before OnEnable on the same object, so playerSetup is cached before
	/// OnEnable uses it.
	/// </summary>
	protected void Awake ()
	{
		t = transform;

		playerSetup = GetComponent <PlayerSetup> ();
	}

	protected void OnEnable ()
	{
		playerSetup.Enable ();

		if (photonView.isMine) {

			PlayerViewController.current.LerpCameraFromTo (PlayerViewController.current.mainCam.position, PlayerViewController.current.mainCam.rotation,
				playerCam.position, playerCam.rotation, overviewInPosSpeed, overviewInRotSpeed);

        	WorldUIController.current.TravelToSpawn();
		}

		Invoke ("SpawnDone", spawnTime);
	}

	/// <summary>
	/// Called through Invoke by its name string, so the string must match the method name.
	/// </summary>
	[SkipRename]
	protected void SpawnDone ()
	{
		playerSetup.Spawn ();
	}

	public void InitDeath ()
	{
		playerSetup.Death ();
		
		// With killcamAddedPos (0,5,5) the camera goes 5 units behind t.forward and 5 up; the x
		// component is unused.
		Vector3 killcamPos = t.position - (t.forward * killcamAddedPos.z) + ((t.up * killcamAddedPos.y));

		if (photonView.isMine) {

			PlayerViewController.current.LerpCameraFromTo (playerCam.position, playerCam.rotation,
				killcamPos, Quaternion.Euler (killcamAddedRot + new Vector3 (0,playerCam.eulerAngles.y,0)), killcamPosSpeed, killcamRotSpeed);
        	
			WorldUIController.current.PlayerKilled();
		}
		
		// The timer runs on every client, but LerpToOverwatch acts only for the owner.
		Invoke ("LerpToOverwatch", killCamTime);
	}
	
	[SkipRename]
	public void LerpToOverwatch ()
	{
		if (photonView.isMine) {

			PlayerViewController.current.LerpCameraFromTo (playerCam.position, playerCam.rotation, 
				PlayerViewController.current.originalCameraPos, PlayerViewController.current.originalCameraRot, overviewOutPosSpeed, overviewOutRotSpeed);

        	WorldUIController.current.TravelToOverwatch();
		}
	}

}
