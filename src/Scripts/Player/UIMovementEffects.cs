/*
 * Drives two HUD effects every frame. For the shake, each Events.onShake starts one timed
 * coroutine per keyframe, each coroutine sets a new shake target, and hudShake eases toward that
 * target. For the sway, hudMove is pushed against horizontal input and along vertical velocity
 * around its starting position. Each effect sets localPosition outright on its own transform, so
 * pointing both at one transform would make them overwrite each other every frame.
 */
using System.Collections;
using UnityEngine;

public class UIMovementEffects : MonoBehaviour
{
    [Header("References")]
    public RectTransform hudShake;
    public RectTransform hudMove;

    [Header("HUD Shake")]
    public float shakeSmoothTime;

    [Space(5)]

    public Vector4[] shakeKeyFrames;    //x for width, y for height, w for wait time

    protected Vector2 originalPos;

    protected float currentXPos, currentYPos;
    protected float currentXPosVel, currentYPosVel;

    protected Vector2 currentShakeValue;

    [Header("HUD Movement")]
    public float offsetXAmount;
    public float offsetYAmount;

    [Space(5)]

    public float offsetXClamp;
    public float offsetYClamp;

    [Space(5)]

    public float offsetXSpeed;
    public float offsetYSpeed;

    protected void OnEnable()
    {
        Events.onShake += StartShakingHUD;
    }

    protected void OnDisable()
    {
        Events.onShake -= StartShakingHUD;
    }

    // Use this for initialization
    protected void Start ()
    {
        originalPos = hudMove.localPosition;
        currentXPos = originalPos.x;
        currentYPos = originalPos.y;
    }
	
	// Update is called once per frame
	protected void Update ()
    {
        ShakeHUD();
        MoveHUD();
	}

    protected void StartShakingHUD()
    {
        for(int i = 0; i < shakeKeyFrames.Length; i++)
        {
            StartCoroutine(Shake(shakeKeyFrames[i]));
        }
    }

    protected IEnumerator Shake(Vector4 _keyFrame)
    {
        yield return new WaitForSeconds(_keyFrame.w);
        currentShakeValue = new Vector2(Random.Range(-_keyFrame.x, _keyFrame.x), _keyFrame.y);
        yield return null;
    }

    protected void ShakeHUD()
    {
        // Each frame closes deltaTime times shakeSmoothTime of the remaining gap. For example,
        // 0.016 × 10 closes 16% of it, so larger values settle faster.
        hudShake.localPosition = Vector2.Lerp(hudShake.localPosition, currentShakeValue, Time.deltaTime * shakeSmoothTime);
    }

    protected void MoveHUD()
    {
        float xOffset = -Inputs.Horizontal * offsetXAmount;
        float yOffset = Values.VelocityY * offsetYAmount;

        // Worked example: a horizontal input of 1 with offsetXAmount 20 gives -20, which is
        // clamped to -15 when offsetXClamp is 15.
        xOffset = Mathf.Clamp(xOffset, -offsetXClamp, offsetXClamp);
        yOffset = Mathf.Clamp(yOffset, -offsetYClamp, offsetYClamp);

        Vector2 targetPos = new Vector2(originalPos.x + xOffset, originalPos.y + yOffset);

        // SmoothDamp needs the velocity fields to persist between frames. The speed fields act as
        // smooth times, so larger values make the sway slower.
        currentXPos = Mathf.SmoothDamp(currentXPos, targetPos.x, ref currentXPosVel, offsetXSpeed);
        currentYPos = Mathf.SmoothDamp(currentYPos, targetPos.y, ref currentYPosVel, offsetYSpeed);

        hudMove.localPosition = new Vector2(currentXPos, currentYPos);
    }
}
