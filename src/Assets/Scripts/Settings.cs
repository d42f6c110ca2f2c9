/*
 * Keeps each game setting in PlayerPrefs through Prefs and mirrors it on the settings screen.
 * Awake first writes a default for every key that has none, so later reads find a stored value.
 * Each control handler clamps its input to the bounds in SettingsList, stores it, raises
 * onApplySettings with that key and then hands the clamped value to settingsUI. When
 * Events.onToggleSettings reports the screen opening, ShowValues copies the stored values back
 * into the UI. The button layout vectors get defaults here, but this class neither shows nor
 * changes them.
 */
using UnityEngine;

// The settings screen's controls: each clamps its value, keeps it, shows it and applies it
public class Settings : MonoBehaviour
{
	/// <summary>
	/// Raised with the key of the setting just stored, after it is written, so a listener can read
	/// the new value from Prefs for that one key.
	/// </summary>
	public delegate void ApplySettings (string _key);
	public static event ApplySettings onApplySettings;

	public SettingsUI settingsUI;

	/// <summary>
	/// Runs before OnEnable subscribes ShowValues. Without it, a missing int key reads as
	/// PlayerPrefs' default of 0, so the FOV would show 0 although its range is 60 to 90. Existing
	/// values are left untouched, so choices survive restarts.
	/// </summary>
	protected void Awake ()
	{
		//First start: write the defaults
		DefaultFloat(SettingsList.video_render_scale_key, SettingsList.video_render_scale_default);
		DefaultInt(SettingsList.video_fov_key, SettingsList.video_fov_default);
		DefaultInt(SettingsList.video_texture_quality_key, SettingsList.video_texture_quality_default);
		DefaultInt(SettingsList.video_anisotropic_filtering_key, SettingsList.video_anisotropic_filtering_default);
		DefaultInt(SettingsList.video_msaa_key, SettingsList.video_msaa_default);
		DefaultInt(SettingsList.controls_sens_key, SettingsList.controls_sens_default);
		DefaultInt(SettingsList.controls_sens_fire_key, SettingsList.controls_sens_fire_default);
		DefaultFloat(SettingsList.controls_joystick_size_key, SettingsList.controls_joystick_size_default);
		DefaultFloat(SettingsList.controls_joystick_length_key, SettingsList.controls_joystick_length_default);
		DefaultInt(SettingsList.controls_joystick_static_key, SettingsList.controls_joystick_static_default);
		DefaultFloat(SettingsList.gameplay_aim_assist_key, SettingsList.gameplay_aim_assist_default);
		DefaultVector2(SettingsList.button_fire_position_key, SettingsList.button_fire_position_default);
		DefaultVector2(SettingsList.button_jump_position_key, SettingsList.button_jump_position_default);
		DefaultVector2(SettingsList.button_reload_position_key, SettingsList.button_reload_position_default);
		// All three button sizes start from the one shared default.
		DefaultVector2(SettingsList.button_fire_size_key, SettingsList.button_size_default);
		DefaultVector2(SettingsList.button_jump_size_key, SettingsList.button_size_default);
		DefaultVector2(SettingsList.button_reload_size_key, SettingsList.button_size_default);
	}

	/// <summary>
	/// Subscribing only while enabled keeps a disabled screen from refreshing, and the matching
	/// removal in OnDisable stops the static event from keeping a reference to this object.
	/// </summary>
	protected void OnEnable ()
	{
		Events.onToggleSettings += ShowValues;
	}

	protected void OnDisable ()
	{
		Events.onToggleSettings -= ShowValues;
	}

	protected void ShowValues (bool _open)
	{
		// Closing the screen needs no refresh.
		if (!_open) return;

		// Only the UI is updated here: nothing is stored and onApplySettings is not raised.
		settingsUI.UpdateRenderScale(Prefs.GetFloat(SettingsList.video_render_scale_key));
		settingsUI.UpdateFOV(Prefs.GetInt(SettingsList.video_fov_key));
		settingsUI.UpdateTexture(Prefs.GetInt(SettingsList.video_texture_quality_key));
		settingsUI.UpdateAnisotropicFiltering(Prefs.GetInt(SettingsList.video_anisotropic_filtering_key));
		settingsUI.UpdateMsaa(Prefs.GetInt(SettingsList.video_msaa_key));
		settingsUI.UpdateSensValue(Prefs.GetInt(SettingsList.controls_sens_key));
		settingsUI.UpdateSensFireValue(Prefs.GetInt(SettingsList.controls_sens_fire_key));
		settingsUI.UpdateJoystickSizeValue(Prefs.GetFloat(SettingsList.controls_joystick_size_key));
		settingsUI.UpdateJoystickLengthValue(Prefs.GetFloat(SettingsList.controls_joystick_length_key));
		settingsUI.UpdateJoystickStatic(Prefs.GetInt(SettingsList.controls_joystick_static_key));
		settingsUI.UpdateAimAssist(Prefs.GetFloat(SettingsList.gameplay_aim_assist_key));
	}

	#region Video
	public void SetRenderScale (float _value)
	{
		settingsUI.UpdateRenderScale(StoreFloat(SettingsList.video_render_scale_key, _value, SettingsList.video_render_scale_min, SettingsList.video_render_scale_max));
	}

	public void SetFOV (float _value)
	{
		// Slider values are rounded before clamping, e.g. 72.6 gives 73 and 95 gives 90.
		settingsUI.UpdateFOV(StoreInt(SettingsList.video_fov_key, Mathf.RoundToInt(_value), SettingsList.video_fov_min, SettingsList.video_fov_max));
	}

	public void ChangeTexture (int _step)
	{
		// Steps don't wrap: a step of +1 at the maximum of 4 stores 4 again and still raises
		// onApplySettings.
		settingsUI.UpdateTexture(StepInt(SettingsList.video_texture_quality_key, _step, SettingsList.video_texture_quality_min, SettingsList.video_texture_quality_max));
	}

	public void ChangeAnisotropicFiltering (int _step)
	{
		settingsUI.UpdateAnisotropicFiltering(StepInt(SettingsList.video_anisotropic_filtering_key, _step, SettingsList.video_anisotropic_filtering_min, SettingsList.video_anisotropic_filtering_max));
	}

	public void ChangeMsaa (int _step)
	{
		settingsUI.UpdateMsaa(StepInt(SettingsList.video_msaa_key, _step, SettingsList.video_msaa_min, SettingsList.video_msaa_max));
	}
	#endregion

	#region Controls
	public void SetSensitivity (float _value)
	{
		settingsUI.UpdateSensValue(StoreInt(SettingsList.controls_sens_key, Mathf.RoundToInt(_value), SettingsList.controls_sens_min, SettingsList.controls_sens_max));
	}

	public void SetSensitivityFire (float _value)
	{
		settingsUI.UpdateSensFireValue(StoreInt(SettingsList.controls_sens_fire_key, Mathf.RoundToInt(_value), SettingsList.controls_sens_fire_min, SettingsList.controls_sens_fire_max));
	}

	public void SetJoystickSize (float _value)
	{
		settingsUI.UpdateJoystickSizeValue(StoreFloat(SettingsList.controls_joystick_size_key, _value, SettingsList.controls_joystick_size_min, SettingsList.controls_joystick_size_max));
	}

	public void SetJoystickLength (float _value)
	{
		settingsUI.UpdateJoystickLengthValue(StoreFloat(SettingsList.controls_joystick_length_key, _value, SettingsList.controls_joystick_length_min, SettingsList.controls_joystick_length_max));
	}

	public void ChangeJoystickStatic (int _step)
	{
		settingsUI.UpdateJoystickStatic(StepInt(SettingsList.controls_joystick_static_key, _step, SettingsList.controls_joystick_static_min, SettingsList.controls_joystick_static_max));
	}
	#endregion

	#region Gameplay
	public void SetAimAssist (float _value)
	{
		settingsUI.UpdateAimAssist(StoreFloat(SettingsList.gameplay_aim_assist_key, _value, SettingsList.gameplay_aim_assist_min, SettingsList.gameplay_aim_assist_max));
	}
	#endregion

	/// <summary>
	/// Adds the step to the stored value and stores the clamped sum, e.g. stored 1 with a step of
	/// -1 gives 0, which is clamped back to the minimum of 1.
	/// </summary>
	protected int StepInt (string _key, int _step, int _min, int _max)
	{
		return StoreInt(_key, Prefs.GetInt(_key) + _step, _min, _max);
	}

	/// <summary>
	/// Clamps before writing so the stored value always stays within bounds, and returns the
	/// clamped value so the UI shows what was stored rather than the raw input.
	/// </summary>
	protected int StoreInt (string _key, int _value, int _min, int _max)
	{
		_value = Mathf.Clamp(_value, _min, _max);
		Prefs.SetInt(_key, _value);
		// Runs after the write so that listeners reading Prefs get the new value.
		Apply(_key);
		return _value;
	}

	protected float StoreFloat (string _key, float _value, float _min, float _max)
	{
		_value = Mathf.Clamp(_value, _min, _max);
		Prefs.SetFloat(_key, _value);
		Apply(_key);
		return _value;
	}

	protected void Apply (string _key)
	{
		// The event is null while nobody subscribes, so it is checked before raising.
		if (onApplySettings != null) onApplySettings(_key);
	}

	protected void DefaultInt (string _key, int _value)
	{
		// Calls PlayerPrefs.HasKey directly because Prefs offers no key check.
		if (!PlayerPrefs.HasKey(_key)) Prefs.SetInt(_key, _value);
	}

	protected void DefaultFloat (string _key, float _value)
	{
		if (!PlayerPrefs.HasKey(_key)) Prefs.SetFloat(_key, _value);
	}

	protected void DefaultVector2 (string _key, Vector2 _value)
	{
		// Prefs stores a Vector2 as two floats under _key + "_x" and _key + "_y". Only the _x key
		// is checked, as the marker for both.
		if (!PlayerPrefs.HasKey(_key + "_x")) Prefs.SetVector2(_key, _value);
	}
}
