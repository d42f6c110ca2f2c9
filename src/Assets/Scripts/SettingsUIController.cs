/*
 * Opens and closes the settings panel on the shared toggle event and switches submenus with a fill
 * wipe. ShowSubMenu sets every mask's target fill to 0 and the chosen one's to 1, and lets only
 * the chosen one take input. Update then eases each fill toward its target. Close raises the event
 * instead of hiding the panel directly, so every listener hears it.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsUIController : MonoBehaviour
{
	public GameObject optionsParent;

	[Space(10)] public Image defaultSubmenu;

	public Image[] submenuMasks;
	/// <summary>
	/// Mirrors submenuMasks so that IndexOf can find a submenu's slot in targetFillAmounts; any
	/// submenu passed to ShowSubMenu must be one of submenuMasks.
	/// </summary>
	[Space(10)] protected List<Image> submenuMasksList = new List<Image>();
	protected List<float> targetFillAmounts = new List<float>();

	protected Image lastSubmenu;

	public GameObject alwaysOn;

	[Space(20)] public Image videoMenu;

	public Image soundMenu;

	public Image controlsMenu;

	public Image buttonLayoutMenu;

	public Image gameplayMenu;

	public float changeMenuSpeed;

	[HideInInspector] public Image currentActiveSubmenu;

	protected void OnEnable ()
	{
		Events.onToggleSettings += ToggleOpen;
	}

	protected void OnDisable ()
	{
		Events.onToggleSettings -= ToggleOpen;
	}

	protected void Start ()
	{
		lastSubmenu = videoMenu;
		// Opening here instead would reach ShowSubMenu while targetFillAmounts is still empty.
		ToggleOpen(false);
		for (int i = 0; i < submenuMasks.Length; i++) {
			submenuMasks[i].fillAmount = 0;
			submenuMasks[i].fillOrigin = (int)Image.OriginHorizontal.Left;
			targetFillAmounts.Add(0);
			submenuMasksList.Add(submenuMasks[i]);
		}
	}

	protected void ToggleOpen (bool _open)
	{
		if (_open) {
			optionsParent.SetActive(true);
			ShowSubMenu(defaultSubmenu);
		} else {
			optionsParent.SetActive(false);
		}
	}

	public void Close ()
	{
		Events.EventToggleSettings(false);
	}

	public void ShowSubMenu (Image _subMenu)
	{
		if (_subMenu == buttonLayoutMenu) {
			alwaysOn.SetActive(false);
		} else {
			alwaysOn.SetActive(true);
		}
		// The previous submenu restarts full and anchored left, then shrinks from the right as
		// Update eases it to 0, while the new one grows in from the right.
		lastSubmenu.fillOrigin = (int)Image.OriginHorizontal.Left;
		lastSubmenu.fillAmount = 1;
		for (int i = 0; i < submenuMasks.Length; i++) {
			targetFillAmounts[i] = 0;
			submenuMasks[i].GetComponent<CanvasGroup>().interactable = false;
			submenuMasks[i].GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
		_subMenu.GetComponent<CanvasGroup>().interactable = true;
		_subMenu.GetComponent<CanvasGroup>().blocksRaycasts = true;
		_subMenu.fillOrigin = (int)Image.OriginHorizontal.Right;
		_subMenu.fillAmount = 0;
		targetFillAmounts[submenuMasksList.IndexOf(_subMenu)] = 1;
		currentActiveSubmenu = _subMenu;
		lastSubmenu = currentActiveSubmenu;
	}

	protected void Update ()
	{
		for (int i = 0; i < submenuMasks.Length; i++) {
			submenuMasks[i].fillAmount = Mathf.Lerp(submenuMasks[i].fillAmount, targetFillAmounts[i], Time.deltaTime * changeMenuSpeed);
		}
	}
}
