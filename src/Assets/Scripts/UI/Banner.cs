/*
 * At start, sets every assigned Text to "alpha" followed by the application version.
 */
using UnityEngine;
using UnityEngine.UI;

public class Banner : MonoBehaviour 
{
	public Text[] bannerText;
	protected void Start ()
	{
		foreach (Text t in bannerText) 
		{
			t.text = "alpha " + Application.version;
		}
	}
}
