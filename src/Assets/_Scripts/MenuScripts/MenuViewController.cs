/*
 * Eases the menu camera toward whatever transform other scripts assign to camTargetTransform,
 * starting at normalCamTransform.
 */
using UnityEngine;

public class MenuViewController : MonoBehaviour
{
    public Transform menuCam;

    public Transform normalCamTransform;
    public Transform loadoutCamTransform;
    public Transform defaultCamTransform;
    public Transform profileCamTransform;
    public Transform matchmakingCamTransform;

    public float camMovementSpeed;

    [HideInInspector]
    public Transform camTargetTransform;

    protected void Start()
    {
        camTargetTransform = normalCamTransform;
    }

    protected void Update()
    {
        // Each frame closes a share of the gap, so moves slow near the target and never overshoot.
        menuCam.position = Vector3.Lerp(menuCam.position, camTargetTransform.position, Time.deltaTime * camMovementSpeed);
        menuCam.rotation = Quaternion.Lerp(menuCam.rotation, camTargetTransform.rotation, Time.deltaTime * camMovementSpeed);
    }
}
