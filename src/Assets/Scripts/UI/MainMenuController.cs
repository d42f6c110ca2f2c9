/*
 * Keeps the gem and coin labels in sync with DBManager by subscribing in OnEnable and
 * unsubscribing in OnDisable. It also spins decorative UI elements every frame and shows the cloud
 * sign-in state in green or red when CloudSaver reports a change.
 */
using UnityEngine;
using UnityEngine.UI;
using SIS;

public class MainMenuController : MonoBehaviour 
{
	public Text gemText;
	public Text coinText;

	public RectTransform[] spinning;
	public float spinningSpeed;

	[Space(10)]
	public Text signedInStatusText;

	void OnEnable ()
	{
		DBManager.onCurrencyUpdated += OnCurrencyUpdated;
		CloudSaver.onSignInUpdated += UpdateSignInStatus;
	}

	void OnDisable ()
	{
		DBManager.onCurrencyUpdated -= OnCurrencyUpdated;
		CloudSaver.onSignInUpdated -= UpdateSignInStatus;
	}

	void Start ()
	{
		// Fills the labels at start instead of waiting for the first currency event.
		OnCurrencyUpdated ();
	}
		
	protected void Update ()
	{
		foreach (RectTransform r in spinning) 
		{
			// Rotates around z at spinningSpeed degrees per second, independent of frame rate.
			r.Rotate (new Vector3 (0, 0, Time.deltaTime * spinningSpeed));
		}
	}

	void OnCurrencyUpdated ()
	{
		gemText.text = DBManager.GetFunds (LoadoutList.currency_gems_name).ToString ();
		coinText.text = DBManager.GetFunds (LoadoutList.currency_coins_name).ToString ();
	}

	void UpdateSignInStatus ()
	{
		if (CloudSaver.current.userSignedIn) 
		{
			signedInStatusText.text = "Signed In";
			signedInStatusText.color = Color.green;
		}
		else 
		{
			signedInStatusText.text = "Signed Out";
			signedInStatusText.color = Color.red;
		}
	}

	public void ChangeSignInStatus ()
	{
		CloudSaver.current.ChangeSignInStatus ();
	}
}
