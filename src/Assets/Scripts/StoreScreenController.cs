/*
 * Shows or hides the store panel on the shared store toggle event, starting hidden. CloseStore
 * raises the event so every listener sees the close.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreScreenController : MonoBehaviour
{
	public GameObject storeParent;
	
	protected void OnEnable ()
	{
		Events.onToggleStore += ToggleOpen;
	}

	protected void OnDisable ()
	{
		Events.onToggleStore -= ToggleOpen;
	}

	protected void Start ()
	{
		ToggleOpen(false);
	}

	protected void ToggleOpen (bool _open)
	{
		storeParent.SetActive(_open);
	}

	public void CloseStore ()
	{
		Events.EventToggleStore(false);
	}
}
