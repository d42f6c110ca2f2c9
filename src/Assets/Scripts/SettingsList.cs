/*
 * Names the PlayerPrefs keys the settings are stored under, with the bounds Settings clamps each
 * value to and the default its Awake writes when a key is missing. Settings changed by steps or
 * rounded sliders have int bounds, and the continuous ones have float bounds. The button layout
 * keys have defaults only: Settings neither clamps nor shows them, and Prefs stores each one as
 * two floats under the key plus "_x" and "_y".
 */
using UnityEngine;

// Settings keys, bounds and defaults
public class SettingsList
{
	//Video
	public static string video_render_scale_key = "video_render_scale";
	public static float video_render_scale_min = 0.5f;
	public static float video_render_scale_max = 1f;
	public static float video_render_scale_default = 1f;

	public static string video_fov_key = "video_fov";
	public static int video_fov_min = 60;
	public static int video_fov_max = 90;
	public static int video_fov_default = 70;

	public static string video_texture_quality_key = "video_texture_quality";
	public static int video_texture_quality_min = 1;
	public static int video_texture_quality_max = 4;
	public static int video_texture_quality_default = 3;

	public static string video_anisotropic_filtering_key = "video_anisotropic_filtering";
	/// <summary>
	/// With only 1 and 2 allowed, a step of +1 or -1 moves between the two values, and any further
	/// step in the same direction is clamped away.
	/// </summary>
	public static int video_anisotropic_filtering_min = 1;
	public static int video_anisotropic_filtering_max = 2;
	public static int video_anisotropic_filtering_default = 2;

	public static string video_msaa_key = "video_msaa";
	public static int video_msaa_min = 1;
	public static int video_msaa_max = 4;
	public static int video_msaa_default = 1;

	//Controls
	public static string controls_sens_key = "controls_sens";
	/// <summary>
	/// Sensitivity input is rounded to a whole number before clamping, so the range of 1 to 20
	/// allows twenty values.
	/// </summary>
	public static int controls_sens_min = 1;
	public static int controls_sens_max = 20;
	public static int controls_sens_default = 5;

	public static string controls_sens_fire_key = "controls_sens_fire";
	public static int controls_sens_fire_min = 1;
	public static int controls_sens_fire_max = 20;
	public static int controls_sens_fire_default = 4;

	public static string controls_joystick_size_key = "controls_joystick_size";
	public static float controls_joystick_size_min = 0.5f;
	public static float controls_joystick_size_max = 1.5f;
	public static float controls_joystick_size_default = 1f;

	public static string controls_joystick_length_key = "controls_joystick_length";
	public static float controls_joystick_length_min = 0.5f;
	public static float controls_joystick_length_max = 1.5f;
	public static float controls_joystick_length_default = 1f;

	public static string controls_joystick_static_key = "controls_joystick_static";
	/// <summary>
	/// Uses the same two-value range as anisotropic filtering and is also changed by steps.
	/// </summary>
	public static int controls_joystick_static_min = 1;
	public static int controls_joystick_static_max = 2;
	public static int controls_joystick_static_default = 1;

	//Button layout
	public static string button_fire_position_key = "button_fire_position";
	public static string button_jump_position_key = "button_jump_position";
	public static string button_reload_position_key = "button_reload_position";
	public static string button_fire_size_key = "button_fire_size";
	public static string button_jump_size_key = "button_jump_size";
	public static string button_reload_size_key = "button_reload_size";
	public static Vector2 button_fire_position_default = new Vector2(700, -250);
	public static Vector2 button_jump_position_default = new Vector2(800, -50);
	public static Vector2 button_reload_position_default = new Vector2(600, -400);
	/// <summary>
	/// Shared by the fire, jump and reload sizes.
	/// </summary>
	public static Vector2 button_size_default = new Vector2(200, 200);

	//Gameplay
	public static string gameplay_aim_assist_key = "gameplay_aim_assist";
	/// <summary>
	/// Aim assist is a float clamped to 0 to 1, with a default halfway between.
	/// </summary>
	public static float gameplay_aim_assist_min = 0f;
	public static float gameplay_aim_assist_max = 1f;
	public static float gameplay_aim_assist_default = 0.5f;
}
