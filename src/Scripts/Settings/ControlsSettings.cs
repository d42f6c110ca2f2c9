/*
 * Applies stored control preferences to an on-screen joystick and three buttons. Start records
 * where the scene placed the joystick base before applying everything. While the component is
 * enabled, it reapplies settings each time the settings event fires. Joystick size and mode are
 * redone only for their own keys, but the button layout is redone on every event.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControlsSettings : MonoBehaviour {
	[Header("CNControls")]
	public CNJoystick joystick;
	public GameObject joystickBase;
	public GameObject joystickStick;
	/// <summary>
	/// Set in Start before SetStatic runs, so static mode can put the base and stick back at the
	/// position they had in the scene.
	/// </summary>
	protected Vector2 joystickOriginalPos;

	[Header("Buttons")]
	public RectTransform fireButton;
	public RectTransform jumpButton;
	public RectTransform reloadButton;


	protected void Start()
	{
		joystickOriginalPos = joystickBase.transform.localPosition;
		SetSizeAndLength();
		SetStatic();
		SetButtonLayout();
	}

	protected void OnEnable()
	{
		Settings.onApplySettings += ApplySettings;
	}

	protected void OnDisable()
	{
		Settings.onApplySettings -= ApplySettings;
	}

	protected void ApplySettings(string _setting)
	{
		if(_setting == SettingsList.controls_joystick_size_key || _setting == SettingsList.controls_joystick_length_key)
		{
			SetSizeAndLength();
		}
		if(_setting == SettingsList.controls_joystick_static_key)
		{
			SetStatic();
		}
		// This call sits outside both checks, so any setting change resets all three buttons from
		// their stored values.
		SetButtonLayout();
	}

	protected void SetSizeAndLength()
	{
		float size = Prefs.GetFloat(SettingsList.controls_joystick_size_key);
		float range = Prefs.GetFloat(SettingsList.controls_joystick_length_key);

		joystickBase.transform.localScale = new Vector2(size, size);
		joystickStick.transform.localScale = new Vector2(size, size);
		// Drag radius is the stored length scaled by 1.5, so a length of 100 gives a radius of
		// 150.
		joystick.DragRadius = range * 1.5f;
	}

	protected void SetStatic()
	{
		int isStatic = Prefs.GetInt(SettingsList.controls_joystick_static_key);

		// Only a stored value of exactly 2 selects static mode, and any other value gives the
		// floating joystick.
		if(isStatic == 2)	//set static
		{
			joystick.SnapsToFinger = false;
			joystick.IsHiddenIfNotTweaking = false;
			joystickBase.transform.localPosition = joystickOriginalPos;
			joystickStick.transform.localPosition = joystickOriginalPos;
			joystickBase.SetActive(true);
			joystickStick.SetActive(true);
		}
		else	//set floating
		{
			joystick.SnapsToFinger = true;
			joystick.IsHiddenIfNotTweaking = true;
		}
	}

	void SetButtonLayout()
	{
		fireButton.localPosition = Prefs.GetVector2(SettingsList.button_fire_position_key);
		jumpButton.localPosition = Prefs.GetVector2(SettingsList.button_jump_position_key);
		reloadButton.localPosition = Prefs.GetVector2(SettingsList.button_reload_position_key);

		fireButton.sizeDelta = Prefs.GetVector2(SettingsList.button_fire_size_key);
		jumpButton.sizeDelta = Prefs.GetVector2(SettingsList.button_jump_size_key);
		reloadButton.sizeDelta = Prefs.GetVector2(SettingsList.button_reload_size_key);
	}
}
