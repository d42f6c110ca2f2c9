/*
 * Shows or hides the loadout panel when the onToggleLoadout event fires, and keeps LoadoutView's
 * loadoutIsOpen flag in step so drag rotation works only while the panel is open. Start closes the
 * panel, and CloseLoadout raises the event and reselects the equipped weapon.
 */
using UnityEngine;

[RequireComponent (typeof (LoadoutNew))]
[RequireComponent (typeof (LoadoutView))]
public class LoadoutUIController : MonoBehaviour
{
	protected LoadoutNew loadout;
	protected LoadoutView loadoutView;

	public GameObject loadoutParent;

	protected void OnEnable ()
	{
		Events.onToggleLoadout += ToggleOpen;
	}

	protected void OnDisable ()
	{
		Events.onToggleLoadout -= ToggleOpen;
	}

	protected void Start ()
	{
		loadout = GetComponent<LoadoutNew> ();
		loadoutView = GetComponent<LoadoutView> ();
		ToggleOpen (false);
	}

	protected void ToggleOpen (bool _show)
	{
		loadoutParent.SetActive (_show);
		loadoutView.loadoutIsOpen = _show;
	}

	public void CloseLoadout ()
	{
		Events.EventToggleLoadout (false);
		loadout.SelectEquippedWeapon ();
	}

	public void OpenStore ()
	{
		Events.EventToggleStore (true);
	}
}
