/*
 * Shows queued messages one at a time in a banner that wipes in from the left, stays for that
 * message's display time, then wipes out toward the right. Update starts the ShowMessage coroutine
 * when none is running and the queue has entries. The coroutine removes its entry only when it
 * finishes, so the message being shown still counts as queued.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GameMessage : MonoBehaviour
{
	public static GameMessage current;

	public float shortShowTime;
	
	public float standardShowTime;
	
	public float longShowTime;
	
	public GameObject messageParent;

	public Image messageMask;
	
	public float wipeSpeed;

	public Text messageText;

	protected List<string> msgQueue = new List<string>();
	protected List<float> displayTimeQueue = new List<float>();
	protected bool showingMessage;

	protected void Start ()
	{
		current = this;
		messageMask.fillAmount = 0;
		messageParent.SetActive(false);
	}

	/// <summary>
	/// Text equal to any queued or showing message is dropped, so repeated calls with the same text
	/// show it only once.
	/// </summary>
	public void AddMsgToQueue (string _message, float _displayTime)
	{
		for (int i = 0; i < msgQueue.Count; i++) {
			if (_message == msgQueue[i]) {
				return;
			}
		}
		msgQueue.Add(_message);
		displayTimeQueue.Add(_displayTime);
	}

	protected void Update ()
	{
		if (!showingMessage && msgQueue.Count > 0) {
			StartCoroutine(ShowMessage());
		}
	}

	protected IEnumerator ShowMessage ()
	{
		messageParent.SetActive(true);
		showingMessage = true;
		string _message = msgQueue[0];
		float _displayTime = displayTimeQueue[0];
		messageMask.fillOrigin = (int)Image.OriginHorizontal.Left;
		messageMask.fillAmount = 0;
		messageText.text = _message;
		while (messageMask.fillAmount < 1) {
			// Fill rises by wipeSpeed per second, so a wipeSpeed of 2 takes about half a second.
			messageMask.fillAmount += Time.deltaTime * wipeSpeed;
			yield return null;
		}
		yield return new WaitForSeconds(_displayTime);
		messageMask.fillOrigin = (int)Image.OriginHorizontal.Right;
		messageMask.fillAmount = 1;
		while (messageMask.fillAmount > 0) {
			messageMask.fillAmount -= Time.deltaTime * wipeSpeed;
			yield return null;
		}
		msgQueue.RemoveAt(0);
		displayTimeQueue.RemoveAt(0);
		messageParent.SetActive(false);
		showingMessage = false;
	}
}
