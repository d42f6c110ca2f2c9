using UnityEngine;

/// <summary>
/// Switches the player's parts across its life: Enable, Spawn, Death, GameEnded and BeforeDestroy.
/// Local and remote copies switch on different sets.
/// </summary>
[RequireComponent (typeof (Collider))]
[RequireComponent (typeof (AudioListener))]
[RequireComponent (typeof (PlayerController))]
[RequireComponent (typeof (PlayerMotor))]
[RequireComponent (typeof (PlayerHealthFast))]
[RequireComponent (typeof (PlayerCustomization))]
[RequireComponent (typeof (CameraEffects))]
[RequireComponent (typeof (PlayerView))]
[RequireComponent (typeof (CharacterController))]
[RequireComponent (typeof (PlayerThruster))]
public class PlayerSetup : Photon.MonoBehaviour
{

	public GameObject playerCamera;
	public GameObject playerShadow;

	private GameObject thruster;

	public Transform thrusterParent;
	public Collider playerCollider;
	
	public CharacterController characterController;

	public AudioListener playerAudioListener;
	public AudioSource audioSourceJet;

	[Space (10)]
	public PlayerController playerController;
	public PlayerMotor playerMotor;
	public PlayerHealthFast playerHealth;
	public PlayerCustomization playerCustomization;
	public CameraEffects cameraRecoil;
	public PlayerView playerView;
	public PlayerThruster playerThruster;
	public PhotonPlayerObject photonPlayerObject;
	
	protected GameObject playerUI;
	
	/// <summary>
	/// Both copies start dormant. Only the local copy also registers itself and syncs its loadout.
	/// </summary>
	public void Enable ()
	{
		if (photonView.isMine)
		{
			//Disable these game objects
			playerCamera.SetActive(false);
			playerShadow.SetActive(false);
			
			//Disable these Components
			playerCollider.enabled = false;
			playerAudioListener.enabled = false;
			playerController.enabled = false;
			playerMotor.enabled = false;
			playerHealth.enabled = false;
			cameraRecoil.enabled = false;
			characterController.enabled = false;
			playerThruster.enabled = false;
			audioSourceJet.enabled = false;
			photonPlayerObject.enabled = false;
			
			//Assign Player Local value
			Values.PlayerLocal = transform;
			
			//Enable Default Camera Audio Listener
			Camera.main.GetComponent<AudioListener>().enabled = true;

			// Only the first inventory item whose SKU matches is synced. If none matches, no
			// weapon index is sent.
			string weapon_equipped_sku = Prefs.GetString(LoadoutList.weapon_equipped_key);
			
			//Obtain item equipped
			foreach (Item _item in Inventory.items) {
				
				if (weapon_equipped_sku == _item.SKU){
					
					//Register item Index to be bound to Network Player Hash
					Syncer.Sync(PhotonNetwork.player, (byte)Syncer.weaponIndex, _item.weapon.index);
					
					break;
				}
				
			}

			//Obtain skin index
			Syncer.Sync(PhotonNetwork.player, (byte)Syncer.skinIndex, Prefs.GetInt(LoadoutList.skin_equipped_int_key));
			
		} else {

			playerCamera.SetActive(false);
			playerShadow.SetActive(false);
			
			playerCollider.enabled = false;
			playerAudioListener.enabled = false;
			playerController.enabled = false;
			playerMotor.enabled = false;
			playerHealth.enabled = false;
			cameraRecoil.enabled = false;
			characterController.enabled = false;
			playerThruster.enabled = false;
			audioSourceJet.enabled = false;
			photonPlayerObject.enabled = false;

		}
		
	}
	
	public void Spawn ()
	{

		//Make sure its active to spawn
		object gameStatus;

		if (PhotonNetwork.room.CustomProperties.TryGetValue (List.nw_room_key_game_status, out gameStatus))
		{
			// Spawn is refused while the room status is waiting. A room with no status key still
			// spawns.
			if ((int)gameStatus == List.game_status_waiting) return;
		}

		// For the local player, the camera, input and motor come on while the collider stays off.
		// For remote players, the collider and health come on, plus a thruster model.
		if (photonView.isMine)
		{
			//Enable these game Objects
			playerCamera.SetActive (true);
			playerShadow.SetActive(true);
			
			//Enable these Components
			playerCollider.enabled = false;
			playerAudioListener.enabled = true;
			playerController.enabled = true;
			playerMotor.enabled = true;
			playerHealth.enabled = true;
			audioSourceJet.enabled = true;
			cameraRecoil.enabled = true;
			characterController.enabled = true;
			
			//Enable Player UI
			playerUI = (GameObject)Instantiate(Resources.Load("player_ui", typeof(GameObject)));
			
			playerCustomization.LoadPlayerObjects();
			
			//Assign Active Camera value
			Values.CameraActive = playerCamera.GetComponent<Camera>();

			//Disable Default Camera Audio Listener
			Camera.main.GetComponent<AudioListener>().enabled = false;
			
		} else {
			
			//Enable these Game Objects
			playerShadow.SetActive(true);

			//Enable these components
			playerCollider.enabled = true;
			playerHealth.enabled = true;
			photonPlayerObject.enabled = true;

			// Each remote spawn creates a new thruster and places it at zero offset under
			// thrusterParent. Death deactivates it.
			thruster = (GameObject)Instantiate(Resources.Load("thruster", typeof(GameObject)));

			thruster.transform.SetParent(thrusterParent);
			thruster.transform.localPosition = Vector3.zero;
			thruster.transform.localRotation = Quaternion.identity;

			playerThruster.thruster = thruster.transform;
			playerThruster.enabled = true;

			Transform[] children = thruster.GetComponentsInChildren<Transform>();

			foreach (Transform child in children)
			{
				child.gameObject.layer = 10; //PlayerOthers
			}

			//Check if Skin Difference available
			if (thruster.GetComponent<PlayerSkin>() != null)
			{
				// The skin index comes from the owner's synced values. An owner with no entry
				// reads 0.
				int _skinIndex = PlayerSync.current.GetPlayerValue(photonView.owner, Syncer.skinIndex);

				thruster.GetComponent<PlayerSkin>().SetSkin(_skinIndex);
			}
		}

	}

	/// <summary>
	/// The local copy also removes its UI, tells the spawn controller and hands the view back to
	/// the main camera. Both copies explode the weapon and body.
	/// </summary>
	public void Death ()
	{
		
		if (photonView.isMine) {

			//Disable these game Objects
			playerCamera.SetActive (false);
			playerShadow.SetActive (false);

			//Disable these Components
			playerCollider.enabled = false;
			playerAudioListener.enabled = false;
			playerController.enabled = false;
			playerMotor.enabled = false;
			playerHealth.enabled = false;
			cameraRecoil.enabled = false;
			characterController.enabled = false;
			audioSourceJet.enabled = false;

			//Destroy Player UI
			Destroy (playerUI);

			//Notify the spawn controller that the player died
			GameObject.FindGameObjectWithTag ("controller").GetComponent<SpawnController> ().PlayerDied ();

			//Explode weapon and body
			playerCustomization.ExplodeObjects ();

			//Reset ActiveCamera to default camera
			Values.CameraActive = Camera.main;

			//Reset ActivePlayer Values
			Values.PlayerLocal = null;

			//Enable Default Camera Audio Listener
			Camera.main.GetComponent<AudioListener>().enabled = true;
			
		} else {

			//Disable these Game Objects
			playerShadow.SetActive(false);
			// thruster is only set by Spawn on remote copies, so a remote Death relies on Spawn
			// having run.
			thruster.SetActive(false);

			//Disable Components
			playerCollider.enabled = false;
			playerHealth.enabled = false;
			playerThruster.enabled = false;
			photonPlayerObject.enabled = false;

			//Explode Weapon and body
			playerCustomization.ExplodeObjects ();
		}
		
		//Create Player death explosion effect for all users
		GameObject explosionPlayer = Pool.current.GetObject(Pool.ObjectType.explosion_player);
		// The pooled effect is placed one unit above the player's origin.
		explosionPlayer.transform.position = transform.position + new Vector3 (0, 1, 0);
		explosionPlayer.SetActive (true);
		
	}

	/// <summary>
	/// Only the local copy reacts: its UI is removed and the view moves to the overview.
	/// </summary>
	public void GameEnded ()
	{

		if (photonView.isMine) {

			//Destroy Player UI
			Destroy (playerUI);

			//Perform Overall View
			playerView.LerpToOverwatch ();

		} else {

		}
	}

	/// <summary>
	/// Only the local copy cleans up attached objects and turns the main camera's listener back on.
	/// </summary>
	public void BeforeDestroy ()
	{
		if (photonView.isMine) {
			
			//Destroy Objects attached to children
			playerCustomization.CleanPlayerObjects ();
			
			//Enable Default Camera Audio Listener
			Camera.main.GetComponent<AudioListener>().enabled = true;
			
		} else {
			

		}
	}

}
