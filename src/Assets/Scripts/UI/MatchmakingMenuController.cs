/*
 * Switches among the quickplay, servers and maps tabs. Each Select method calls DeselectAll to
 * hide every panel and reset every tab colour, then reveals its own panel and highlights its
 * button. Start opens quickplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchmakingMenuController : MonoBehaviour 
{
	#region Canvas tabs
	public CanvasGroup quickplayGroup;
	public CanvasGroup serversGroup;
	public CanvasGroup mapsGroup;
	#endregion

	#region Tab Buttons
	public Image quickplayButton;
	public Image serversButton;
	public Image mapsButton;
	public Color normalColor;
	public Color selectedColor;
	#endregion

	protected void Start ()
	{
		SelectQuickplay ();
	}

	public void SelectQuickplay ()
	{
		DeselectAll ();
		quickplayGroup.alpha = 1;
		quickplayGroup.blocksRaycasts = true;
		quickplayButton.color = selectedColor;
	}

	public void SelectServers ()
	{
		DeselectAll ();
		serversGroup.alpha = 1;
		serversGroup.blocksRaycasts = true;
		serversButton.color = selectedColor;
	}

	public void SelectMaps ()
	{
		DeselectAll ();
		mapsGroup.alpha = 1;
		mapsGroup.blocksRaycasts = true;
		mapsButton.color = selectedColor;
	}

	/// <summary>
	/// Alpha 0 hides a panel and blocksRaycasts false stops it taking touches, so both must be
	/// reset on all three panels.
	/// </summary>
	void DeselectAll ()
	{
		quickplayGroup.alpha = 0;
		quickplayGroup.blocksRaycasts = false;

		serversGroup.alpha = 0;
		serversGroup.blocksRaycasts = false;

		mapsGroup.alpha = 0;
		mapsGroup.blocksRaycasts = false;

		quickplayButton.color = normalColor;
		serversButton.color = normalColor;
		mapsButton.color = normalColor;
	}
}
