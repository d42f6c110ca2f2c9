/*
 * Wraps PlayerPrefs and adds two encodings: a bool as the int 1 or 0, and a Vector2 as two floats
 * under the key plus "_x" and "_y".
 */
using UnityEngine;

public static class Prefs
{
	public static int GetInt (string _key)
	{
		return PlayerPrefs.GetInt(_key);
	}

	public static void SetInt (string _key, int _value)
	{
		PlayerPrefs.SetInt(_key, _value);
	}

	public static float GetFloat (string _key)
	{
		return PlayerPrefs.GetFloat(_key);
	}

	public static void SetFloat (string _key, float _value)
	{
		PlayerPrefs.SetFloat(_key, _value);
	}

	public static string GetString (string _key)
	{
		return PlayerPrefs.GetString(_key);
	}

	public static void SetString (string _key, string _value)
	{
		PlayerPrefs.SetString(_key, _value);
	}

	public static bool GetBool (string _key)
	{
		// Only a stored 1 reads as true; a missing key reads as 0, so it gives false.
		return PlayerPrefs.GetInt(_key) == 1;
	}

	public static void SetBool (string _key, bool _value)
	{
		PlayerPrefs.SetInt(_key, _value ? 1 : 0);
	}

	public static Vector2 GetVector2 (string _key)
	{
		// A missing component reads as 0.
		return new Vector2(PlayerPrefs.GetFloat(_key + "_x"), PlayerPrefs.GetFloat(_key + "_y"));
	}

	public static void SetVector2 (string _key, Vector2 _value)
	{
		PlayerPrefs.SetFloat(_key + "_x", _value.x);
		PlayerPrefs.SetFloat(_key + "_y", _value.y);
	}
}
