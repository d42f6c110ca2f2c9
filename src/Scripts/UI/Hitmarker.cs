using UnityEngine;

// Flashes the crosshair marker when the local player hits or kills someone
public class Hitmarker : MonoBehaviour
{
    public CanvasGroup hitmarker;
    public CanvasGroup killmarker;
    public float fadeSpeed = 5f;

    public void HitPlayer ()
    {
        hitmarker.alpha = 1f;
    }

    public void KilledPlayer ()
    {
        killmarker.alpha = 1f;
    }

    protected void Update ()
    {
        hitmarker.alpha = Mathf.Lerp(hitmarker.alpha, 0f, Time.deltaTime * fadeSpeed);
        killmarker.alpha = Mathf.Lerp(killmarker.alpha, 0f, Time.deltaTime * fadeSpeed);
    }
}
