/*
 * Sways the camera parent along a diagonal with amplitude 0.15 and a period of about 31 seconds
 * (2π/0.2), keeping its z unchanged.
 */
using UnityEngine;

public class MenuCameraMovement : MonoBehaviour 
{
	public Transform menuCamParent;

	void Update ()
	{
		float posX = Mathf.Sin (Time.time * 0.2f) * 0.15f;
		float posY = Mathf.Sin (Time.time * 0.2f) * 0.15f;
		menuCamParent.localPosition = new Vector3 (posX, posY, menuCamParent.localPosition.z);
	}
}
