/*
 * Displays a rotatable preview of the launcher, body and thruster under a shared loadout parent.
 * UpdateWeapon stores the choice and, after objectChangeDelay, rebuilds the launcher and body from
 * Resources. Each spawned object loses every behaviour except WeaponAnimations and PlayerSkin,
 * along with its collider and rigidbody, and is moved to layer 19. Touch drags spin the parent
 * while the loadout is open, and Update eases it back to its starting rotation when closed. The
 * thruster is built once in Start and must exist before SetupBody or UpdateSkin run.
 */
using UnityEngine;
using Beebyte.Obfuscator;

public class LoadoutView : MonoBehaviour
{		
	#region Variables
	[Header("Variables")]
	public float rotationAmount;			//How much you need to drag to achieve a full rotation
	public float smoothRotationSpeed; 		//How smooth the object gets brought back to it's original position
	#endregion

	#region Privates
	protected Transform loadoutParent;
	protected Quaternion originalRotation; 	//Used to rotate the object back onto it's original position
	protected GameObject currentLauncher;
	protected GameObject currentBody;
	protected GameObject currentThruster;
	public float thrusterPositionY;
	public float objectChangeDelay;
	private Item selectedWeapon;
	#endregion

	#region Events
	protected void Start ()
	{
		//Get parent of all objects in loadout
		if (LoadoutParent.current != null) {
			loadoutParent = LoadoutParent.current.GetLoadoutParent ();
			originalRotation = loadoutParent.localRotation;
		}

		SetupThruster ();
	}
	#endregion

	#region Instantiation
	public void UpdateWeapon (Item _item)
	{
		selectedWeapon = _item;

		// Dropping pending setups means that if several weapons are picked within the delay, only
		// the last one gets built.
		CancelInvoke ();

		// These are invoked by name, so the strings must match SetupLauncher and SetupBody
		// exactly.
		Invoke ("SetupLauncher", objectChangeDelay);
		Invoke ("SetupBody", objectChangeDelay);
	}

	public void UpdateBody (int _bodyIndex)
	{
		SetupBody ();
	}

	public void UpdateSkin (Item _item)
	{
		if (currentBody.GetComponent<PlayerSkin> () != null)
			currentBody.GetComponent<PlayerSkin> ().SetSkin (_item.skin.index);

		if (currentThruster.GetComponent<PlayerSkin> () != null)
			currentThruster.GetComponent<PlayerSkin> ().SetSkin (_item.skin.index);
	}

	[SkipRename]
	protected void SetupLauncher ()
	{		
		Destroy (currentLauncher);

		// The weapon's SKU doubles as the Resources path of its prefab.
		currentLauncher = (GameObject)Instantiate (Resources.Load (selectedWeapon.SKU, typeof(GameObject)));
		SetupObjectForLoadoutScreen (currentLauncher);
	}

	[SkipRename]
	protected void SetupBody ()
	{		
		Destroy (currentBody);

		// A weapon with a single body uses body_single; every other body type uses body_dual.
		if (selectedWeapon.weapon.body == Weapon.Body.single)
			currentBody = (GameObject)Instantiate (Resources.Load ("body_single", typeof(GameObject))); 
		else 
			currentBody = (GameObject)Instantiate (Resources.Load ("body_dual", typeof(GameObject)));

		SetupObjectForLoadoutScreen (currentBody);

		// Applies the equipped skin index from Prefs to both the new body and the existing
		// thruster.
		currentBody.GetComponent<PlayerSkin> ().SetSkin (Prefs.GetInt (LoadoutList.skin_equipped_int_key));
		currentThruster.GetComponent<PlayerSkin> ().SetSkin (Prefs.GetInt (LoadoutList.skin_equipped_int_key));
	}

	protected void SetupThruster ()
	{	
		currentThruster = (GameObject)Instantiate (Resources.Load ("thruster", typeof(GameObject)));

		SetupObjectForLoadoutScreen (currentThruster);
		currentThruster.transform.localPosition = new Vector3 (0, thrusterPositionY, 0);
	}
	#endregion

	#region Prepare Objects
	protected void SetupObjectForLoadoutScreen (GameObject _go)
	{
		_go.transform.SetParent (loadoutParent);
		_go.transform.localPosition = Vector3.zero;
		_go.transform.localRotation = Quaternion.identity;

		//Clean up
		Behaviour[] allBehaviours = _go.GetComponents<Behaviour> ();
		for (int i = 0; i < allBehaviours.Length; i++) 
		{
			// GetComponents covers only the root object, so behaviours on child objects keep
			// running.
			if (allBehaviours [i] != _go.GetComponent<WeaponAnimations> () && 
				allBehaviours [i] != _go.GetComponent<PlayerSkin> ()) 

				DestroyImmediate (allBehaviours [i]);
		}

		//Start animations
		if (_go.GetComponent<WeaponAnimations>() != null)
			_go.GetComponent<WeaponAnimations> ().StartSpin ();

		//Cleanup
		if (_go.GetComponent<Collider>() != null)
			Destroy (_go.GetComponent<Collider> ());

		if (_go.GetComponent<Rigidbody> () != null)
			Destroy (_go.GetComponent<Rigidbody> ());

		//Set layers
		foreach (Transform g in _go.GetComponentsInChildren<Transform>()) 
		{
			g.gameObject.layer = 19;
		}
	}
	#endregion

	#region Touchpad Rotation
	private Vector2 oldTouchPos;
	public void DragBegin ()
	{
		oldTouchPos = Input.GetTouch (0).position;
	}

	public void DragEvent ()
	{
		Vector2 newTouchPos = Input.GetTouch (0).position;
		// The offset is old minus new, so a rightward drag gives a negative x and rotates the
		// parent the opposite way. rotationAmount converts pixels to degrees.
		Vector2 offset = oldTouchPos - newTouchPos;
		oldTouchPos = newTouchPos;

		if (loadoutParent != null && loadoutIsOpen)
			loadoutParent.Rotate (new Vector3 (0, offset.x * rotationAmount, 0));
	}
	#endregion

	#region Reset Rotation
	[HideInInspector] public bool loadoutIsOpen;
	void Update ()
	{
		if (!loadoutIsOpen) 
		{
			loadoutParent.localRotation = 
				Quaternion.Slerp (loadoutParent.localRotation, originalRotation, Time.deltaTime * smoothRotationSpeed);
		}
	}
	#endregion
}
