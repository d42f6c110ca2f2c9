/*
 * Updates the labels of the settings screen. Plain values are written straight to their Text.
 * Texture quality, anisotropic filtering, MSAA and static joystick are stepped settings whose
 * labels slide: AnimateValue sends a label off to one side, Update eases it toward its target each
 * frame, and once animationDelay has passed the label jumps to the opposite side and eases back
 * into place. The matching text method, run by Invoke after the same delay, swaps the words, and
 * each stepped setting hides its plus or minus button at the limits from SettingsList.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SettingsUI : MonoBehaviour
{
	/// <summary>
	/// This is a Lerp factor per second: each frame the label covers deltaTime times this fraction
	/// of the remaining distance, so it slows as it nears its target.
	/// </summary>
	public float animationMoveSpeed;
	public float animationDelay;
	/// <summary>
	/// These parallel lists are indexed like animatedValues and filled in Awake, and the index
	/// fields pick the entry. newAnimatedValue holds the last requested value, and
	/// lastAnimatedValue holds the one the label last slid back in with.
	/// </summary>
	protected List<RectTransform> animatedValuesTransform = new List<RectTransform>();
	protected List<Vector2> animatedValuesOriginalPos = new List<Vector2>();
	protected List<Vector2> animatedValuesTargetPos = new List<Vector2>();
	protected List<float> animatedValuesTimestamp = new List<float>();
	protected List<bool> animatedValuesPastTimestamp = new List<bool>();
	protected List<int> newAnimatedValue = new List<int>();
	protected List<int> lastAnimatedValue = new List<int>();
	
	/// <summary>
	/// Each label's design position becomes both its rest and its target, and with the flag true
	/// and values at 0, nothing moves until AnimateValue is called.
	/// </summary>
	protected void Awake ()
	{
		for (int i = 0; i < animatedValues.Length; i++) {
			animatedValuesTransform.Add(animatedValues[i].rectTransform);
			animatedValuesOriginalPos.Add(animatedValues[i].rectTransform.localPosition);
			animatedValuesTargetPos.Add(animatedValuesOriginalPos[i]);
			animatedValuesTimestamp.Add(0.0f);
			animatedValuesPastTimestamp.Add(true);
			newAnimatedValue.Add(0);
			lastAnimatedValue.Add(0);
		}
	}
	
	protected void Update ()
	{
		for (int i = 0; i < animatedValuesTransform.Count; i++) {
			animatedValuesTransform[i].localPosition = Vector2.Lerp(animatedValuesTransform[i].localPosition, animatedValuesTargetPos[i], Time.deltaTime * animationMoveSpeed);
			if (Time.time > animatedValuesTimestamp[i]) {
				// The flag makes the jump to the far side happen once per AnimateValue call, not
				// on every frame after the timestamp.
				if (!animatedValuesPastTimestamp[i]) {
					animatedValuesPastTimestamp[i] = true;
					animatedValuesTargetPos[i] = animatedValuesOriginalPos[i];
					// The label returns from the side opposite to where it left. For example,
					// texture going from 2 to 3 slides left to x−150, then reappears at x+150 and
					// eases back.
					if (newAnimatedValue[i] > lastAnimatedValue[i]) {
						animatedValuesTransform[i].localPosition = new Vector2(animatedValuesOriginalPos[i].x + 150, animatedValuesOriginalPos[i].y);
					} else {
						animatedValuesTransform[i].localPosition = new Vector2(animatedValuesOriginalPos[i].x - 150, animatedValuesOriginalPos[i].y);
					}
					lastAnimatedValue[i] = newAnimatedValue[i];
				}
			}
		}
	}
	
	/// <summary>
	/// Compares with the last requested value, so an equal value counts as a decrease. Calling
	/// again before the delay ends pushes the timestamp later, which keeps the label away until the
	/// last call's delay has passed.
	/// </summary>
	protected void AnimateValue (int _index, int _newValue)
	{
		if (newAnimatedValue[_index] < _newValue) {
			animatedValuesTargetPos[_index] = new Vector2(animatedValuesOriginalPos[_index].x - 150, animatedValuesOriginalPos[_index].y);
		} else {
			animatedValuesTargetPos[_index] = new Vector2(animatedValuesOriginalPos[_index].x + 150, animatedValuesOriginalPos[_index].y);
		}
		newAnimatedValue[_index] = _newValue;
		animatedValuesTimestamp[_index] = Time.time + animationDelay;
		animatedValuesPastTimestamp[_index] = false;
	}
	
	[Space(30)] public Text renderScaleValue;
	
	[Space(5)] public Text fovValue;
	
	/// <summary>
	/// These are indices into animatedValues and the parallel lists, and each must be below
	/// animatedValues.Length.
	/// </summary>
	[Space(10)] public int textureValueIndex;
	
	public int anisotropicValueIndex;
	
	public int msaaValueIndex;
	
	public int staticValueIndex;
	
	[Space(5)] public Text[] animatedValues;
	
	[Space(5)] public GameObject textureButtonPlus;
	
	public GameObject textureButtonMinus;
	
	[Space(5)] public GameObject anisoButtonPlus;
	
	public GameObject anisoButtonMinus;
	
	[Space(5)] public GameObject msaaButtonPlus;
	
	public GameObject msaaButtonMinus;
	
	[Space(5)] public Text sensValue;
	
	[Space(5)] public Text sensFireValue;
	
	[Space(5)] public Text joystickSizeValue;
	
	[Space(5)] public Text joystickLengthValue;
	
	[Space(5)] public GameObject joystickStaticButtonPlus;
	
	public GameObject joystickStaticButtonMinus;
	
	[Space(5)] public Text aimAssistValue;
	
	public void UpdateRenderScale (float _scale)
	{
		// F0 gives whole percent, so 0.75 shows as "75%".
		renderScaleValue.text = (_scale * 100.0f).ToString("F0") + "%";
	}
	
	public void UpdateFOV (int _fov)
	{
		fovValue.text = _fov.ToString();
	}
	
	public void UpdateTexture (int _quality)
	{
		AnimateValue(textureValueIndex, _quality);
		textureButtonPlus.SetActive(true);
		textureButtonMinus.SetActive(true);
		// Both buttons are shown first so that leaving a limit restores the hidden one; the
		// maximum hides plus and the minimum hides minus.
		if (_quality == SettingsList.video_texture_quality_max) {
			textureButtonPlus.SetActive(false);
		}
		if (_quality == SettingsList.video_texture_quality_min) {
			textureButtonMinus.SetActive(false);
		}
		// Invoke finds the method by this name string, so the string must change whenever the
		// method is renamed. The delay equals the slide delay, so the words change at about the
		// moment the label jumps to the far side.
		Invoke("UpdateTextureText", animationDelay);
	}
	
	[Beebyte.Obfuscator.SkipRename]
	protected void UpdateTextureText ()
	{
		// Reads the last requested value, so after quick repeated taps each pending call shows the
		// latest one. Values outside 1 to 4 leave the text as it was.
		if (newAnimatedValue[textureValueIndex] == 1) {
			animatedValues[textureValueIndex].text = "Low";
		} else if (newAnimatedValue[textureValueIndex] == 2) {
			animatedValues[textureValueIndex].text = "Medium";
		} else if (newAnimatedValue[textureValueIndex] == 3) {
			animatedValues[textureValueIndex].text = "High";
		} else if (newAnimatedValue[textureValueIndex] == 4) {
			animatedValues[textureValueIndex].text = "Ultra";
		}
	}
	
	public void UpdateAnisotropicFiltering (int _aniso)
	{
		AnimateValue(anisotropicValueIndex, _aniso);
		anisoButtonPlus.SetActive(true);
		anisoButtonMinus.SetActive(true);
		if (_aniso == SettingsList.video_anisotropic_filtering_max) {
			anisoButtonPlus.SetActive(false);
		}
		if (_aniso == SettingsList.video_anisotropic_filtering_min) {
			anisoButtonMinus.SetActive(false);
		}
		Invoke("UpdateAnisotropicText", animationDelay);
	}
	
	[Beebyte.Obfuscator.SkipRename]
	protected void UpdateAnisotropicText ()
	{
		if (newAnimatedValue[anisotropicValueIndex] == 1) {
			animatedValues[anisotropicValueIndex].text = "Off";
		} else if (newAnimatedValue[anisotropicValueIndex] == 2) {
			animatedValues[anisotropicValueIndex].text = "On";
		}
	}
	
	public void UpdateMsaa (int _msaa)
	{
		AnimateValue(msaaValueIndex, _msaa);
		msaaButtonPlus.SetActive(true);
		msaaButtonMinus.SetActive(true);
		if (_msaa == SettingsList.video_msaa_max) {
			msaaButtonPlus.SetActive(false);
		}
		if (_msaa == SettingsList.video_msaa_min) {
			msaaButtonMinus.SetActive(false);
		}
		Invoke("UpdateMsaaText", animationDelay);
	}
	
	[Beebyte.Obfuscator.SkipRename]
	protected void UpdateMsaaText ()
	{
		if (newAnimatedValue[msaaValueIndex] == 1) {
			animatedValues[msaaValueIndex].text = "Off";
		} else if (newAnimatedValue[msaaValueIndex] == 2) {
			animatedValues[msaaValueIndex].text = "2x";
		} else if (newAnimatedValue[msaaValueIndex] == 3) {
			animatedValues[msaaValueIndex].text = "4x";
		} else if (newAnimatedValue[msaaValueIndex] == 4) {
			animatedValues[msaaValueIndex].text = "8x";
		}
	}
	
	public void UpdateSensValue (int _sens)
	{
		sensValue.text = _sens.ToString();
	}
	
	public void UpdateSensFireValue (int _sens)
	{
		sensFireValue.text = _sens.ToString();
	}
	
	public void UpdateJoystickSizeValue (float _size)
	{
		// F2 keeps two decimals, so 1.5 shows as "1.50".
		joystickSizeValue.text = _size.ToString("F2");
	}
	
	public void UpdateJoystickLengthValue (float _length)
	{
		joystickLengthValue.text = _length.ToString("F2");
	}
	
	public void UpdateJoystickStatic (int _static)
	{
		AnimateValue(staticValueIndex, _static);
		joystickStaticButtonPlus.SetActive(true);
		joystickStaticButtonMinus.SetActive(true);
		if (_static == SettingsList.controls_joystick_static_max) {
			joystickStaticButtonPlus.SetActive(false);
		}
		if (_static == SettingsList.controls_joystick_static_min) {
			joystickStaticButtonMinus.SetActive(false);
		}
		Invoke("UpdateJoystickStaticText", animationDelay);
	}
	
	[Beebyte.Obfuscator.SkipRename]
	protected void UpdateJoystickStaticText ()
	{
		if (newAnimatedValue[staticValueIndex] == 1) {
			animatedValues[staticValueIndex].text = "Off";
		} else if (newAnimatedValue[staticValueIndex] == 2) {
			animatedValues[staticValueIndex].text = "On";
		}
	}
	
	public void UpdateAimAssist (float _amount)
	{
		aimAssistValue.text = (_amount * 100.0f).ToString("F0") + "%";
	}
}
