/*
 * Puts a fixed welcome message into the intro Text at start; the \n sequences split it into three
 * lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroMenuController : MonoBehaviour 
{
	public Text introText;

	private string introString = "More content and improvements will consistently be added - read more in the development menu!\nIf you decide to give the game a rating, please consider that this is an early version, thanks! :]\nHappy playing - tap to continue!";

	// Use this for initialization
	void Start () 
	{
		introText.text = introString;
	}

}
