/*
 * Syncs a Photon player's position, body yaw and head pitch. The owner writes them on each
 * serialize tick. Remote copies snap to the first values received and afterwards ease toward the
 * latest ones in Update, at a rate that falls as the time since the last packet grows. Awake also
 * puts every child transform on one layer chosen by ownership and sets Photon's send rates from
 * List.nw_sendrate.
 */
using UnityEngine;

public class PlayerNetworkController : Photon.MonoBehaviour {
	
	[Header ("References")]
	public GameObject playerCam;
	public Transform head;

	private Transform t;
	
	private Vector3 recievedPos;

	private short receivedYRot;
	private short receivedXRot;
	
	private bool initialTransformSet;
	
	private float timeSinceLastReceived;
	
	private float smoothingModifier = 0.5f;
	
	private float minReceiveTime = 0.1f;
	
	private float maxReceiveTime = 1.0F;

	protected void Awake ()
	{
		t = transform;

		SetupPlayer ();
		
		PhotonNetwork.sendRate = List.nw_sendrate;
		PhotonNetwork.sendRateOnSerialize = List.nw_sendrate;
	}

	public void SetupPlayer ()
	{
		int layer;

		// The layer depends only on whether this client owns the view; PlayerObjectsController
		// calls SetupPlayer again after attaching items so their children get the same layer.
		if (photonView.isMine) 
		{
			layer = 9;
		} else {
			layer = 10;
		}
		
		Transform[] children = this.GetComponentsInChildren<Transform> ();
		
		foreach (Transform child in children)
		{
			child.gameObject.layer = layer;
		}
	}

	private void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting) 
		{
			
			stream.SendNext (t.position);

			Vector3 tEulerAngles = t.rotation.eulerAngles;
			Vector3 headEulerAngles = head.rotation.eulerAngles;

			// Angles are truncated to whole degrees in a short; the SendNext order (position, yaw,
			// pitch) must match the ReceiveNext order below.
			stream.SendNext ((short)tEulerAngles.y);
			stream.SendNext ((short)headEulerAngles.x);
			
		} else {
			
			// Resetting the timer makes smoothing in Update strongest right after each packet.
			timeSinceLastReceived = 0;

			recievedPos = (Vector3)stream.ReceiveNext();
			receivedYRot = (short)stream.ReceiveNext();
			receivedXRot = (short)stream.ReceiveNext();

			// The first packet snaps the transform so a remote player does not slide in from where
			// it was instantiated.
			if (!initialTransformSet)
			{
				
				t.position = recievedPos;
				t.rotation = Quaternion.Euler(new Vector3 (0, receivedYRot, 0));
				head.rotation = Quaternion.Euler(new Vector3 (receivedXRot, t.rotation.eulerAngles.y, 0));
				
				initialTransformSet = true;
				
			}
		}
	}
	
	protected void Update ()
	{
		if (!photonView.isMine) {

			timeSinceLastReceived += Time.deltaTime;
			// Clamped to 0.1–1 s, so smoothing = 0.5 / t ranges from 5 down to 0.5; 0.2 s after a
			// packet at 60 fps the lerp factor is about 0.0167*2.5 ≈ 0.042.
			timeSinceLastReceived = Mathf.Clamp(timeSinceLastReceived, minReceiveTime, maxReceiveTime);

			float smoothing = smoothingModifier / timeSinceLastReceived;

			t.position = Vector3.Lerp (t.position, recievedPos, Time.deltaTime * smoothing);
			t.rotation = Quaternion.Lerp (t.rotation, Quaternion.Euler(new Vector3(0, receivedYRot, 0)), Time.deltaTime * smoothing);
			// Head yaw follows the body's already-lerped yaw, not the received value.
			head.rotation = Quaternion.Lerp (head.rotation, Quaternion.Euler(new Vector3(receivedXRot, t.rotation.eulerAngles.y, 0)), Time.deltaTime * smoothing);
			
		}
	}
}
