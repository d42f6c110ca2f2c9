/*
 * Attaches a networked weapon or body object to its owner's head and can later throw it off under
 * physics. On enable it finds the "player"-tagged object whose PhotonView has the same owner. It
 * parents itself at the origin of that player's first "player_head" child and registers as the
 * current weapon or body in PlayerCustomization. It then reruns SetupPlayer to relayer the new
 * children. ExplodeObject detaches it, enables its collider and non-kinematic Rigidbody, and
 * applies a random impulse and torque within the configured ranges.
 */
using UnityEngine;

[RequireComponent (typeof (Rigidbody))]
[RequireComponent (typeof (Collider))]
public class PlayerObjectsController : Photon.MonoBehaviour
{

	public enum ObjectType {

		weapon, body

	}

	[Header ("Explosion forces")]
	public Vector3 minForce;
	public Vector3 maxForce;
	
	[Space (10)] 
	public Vector3 minTorque;
	public Vector3 maxTorque;

	[Space (10)] 
	protected Rigidbody rb;
	protected Collider col;
	
	public ObjectType objectType;

	[Space (10)]
	public GameObject[] objectsToResetPosOnExplosion;

	protected void OnEnable ()
	{
		
		rb = GetComponent<Rigidbody>();
		col = GetComponent<Collider>();

		GameObject[] players = GameObject.FindGameObjectsWithTag("player");

		foreach (GameObject player in players) 
		{
			PhotonView photonController = player.GetComponent<PhotonView>();
			// The break below leaves only the child search, so any other player object with the
			// same owner is still visited.
			if (photonController.owner == photonView.owner) 
			{
				Transform[] children = player.GetComponentsInChildren<Transform> ();
				
				foreach (Transform child in children) {
					
					if (child.tag == "player_head") {
						
						transform.SetParent (child.transform);

						transform.localPosition = Vector3.zero;
						transform.localRotation = Quaternion.identity;

						// transform.root is the top of the hierarchy after reparenting, where
						// PlayerCustomization and PlayerNetworkController are looked up.
						PlayerCustomization playerCustomization = transform.root.GetComponent<PlayerCustomization> ();

						if (objectType == ObjectType.weapon) {

							playerCustomization.currentWeapon = gameObject;

						} else if (objectType == ObjectType.body) {

							playerCustomization.currentBody = gameObject;
						}	

						transform.root.GetComponent<PlayerNetworkController> ().SetupPlayer ();

						break;
					}
				}
			}
		}

	}
	
	public void ExplodeObject ()
	{
		
		WeaponSetup setup = GetComponent<WeaponSetup> ();

		if (setup != null && objectType == ObjectType.weapon) {
			
			setup.Exploded();
			
		}

		transform.SetParent (null);
		
		// Listed objects return to their parent's origin once this object is detached.
		foreach (GameObject go in objectsToResetPosOnExplosion) 
		{
			go.transform.localPosition = Vector3.zero;
		}

		Transform[] children = this.GetComponentsInChildren<Transform> ();

		foreach (Transform child in children)
		{

			// GetComponentsInChildren includes this object itself, so it and every descendant move
			// to layer 17.
			child.gameObject.layer = 17; 

		}

		col.enabled = true;
		rb.isKinematic = false;

		// Each axis is drawn independently from its min..max; Impulse mode applies the force as an
		// instant velocity change scaled by mass, while the torque uses the default Force mode.
		rb.AddForce (new Vector3 (Random.Range (minForce.x, maxForce.x), 
			Random.Range (minForce.y, maxForce.y), Random.Range (minForce.z, maxForce.z)), ForceMode.Impulse);
		
		rb.AddTorque (new Vector3 (Random.Range (minTorque.x, maxTorque.x), 
			Random.Range (minTorque.y, maxTorque.y), Random.Range (minTorque.z, maxTorque.z)));

	}

}
