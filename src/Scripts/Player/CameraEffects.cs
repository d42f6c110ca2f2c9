using UnityEngine;

// Kicks the player camera up when the weapon fires and lets it settle back
public class CameraEffects : MonoBehaviour
{
    public Transform recoilTransform;
    public float recoilAmount = 2f;
    public float recoverSpeed = 10f;

    protected float recoil;

    protected void OnEnable ()
    {
        Events.onFired += Fired;
    }

    protected void OnDisable ()
    {
        Events.onFired -= Fired;
    }

    protected void Fired ()
    {
        recoil += recoilAmount;
    }

    protected void Update ()
    {
        recoil = Mathf.Lerp(recoil, 0, Time.deltaTime * recoverSpeed);
        if (recoilTransform != null) {
            recoilTransform.localEulerAngles = new Vector3(-recoil, 0, 0);
        }
    }
}
