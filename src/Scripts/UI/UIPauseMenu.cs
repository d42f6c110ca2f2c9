/*
 * Slides a menu between its starting local position (hidden) and its parent's origin (visible),
 * and turns an icon half a turn to match. ToggleOpen only swaps the targets while Update eases
 * toward them, so toggling mid-animation simply reverses direction. Options toggles the same way.
 */
using UnityEngine;

public class UIPauseMenu : MonoBehaviour
{
    public RectTransform menu;
    public float menuMoveSpeed;

    public RectTransform menuIcon;

    protected Vector2 menuHiddenPos;
    protected Vector2 menuVisiblePos;
    protected Vector2 targetPos;

    protected Quaternion menuIconHiddenRot;
    protected Quaternion menuIconVisibleRot;
    protected Quaternion menuIconTargetRot;

    public float menuIconRotationSpeed;

    // Use this for initialization
    protected void Start()
    {
        menuHiddenPos = menu.localPosition;
        menuVisiblePos = Vector2.zero;
        targetPos = menuHiddenPos;

        menuIconHiddenRot = menuIcon.localRotation;
        menuIconVisibleRot = menuIcon.localRotation * Quaternion.Euler(0, 0, 180f);
        menuIconTargetRot = menuIconHiddenRot;
    }

    public void ToggleOpen()
    {
        // Open or closed is read from the target rather than the current position, which is still
        // moving.
        if (targetPos == menuHiddenPos)
        {
            targetPos = menuVisiblePos;
            menuIconTargetRot = menuIconVisibleRot;
        }
        else
        {
            targetPos = menuHiddenPos;
            menuIconTargetRot = menuIconHiddenRot;
        }
    }

    // Update is called once per frame
    protected void Update ()
    {
        // The step is deltaTime times the speed. With a speed of 5 at 60 fps, about 8% of the gap
        // closes each frame, so the menu approaches its target without landing on it exactly.
        menu.localPosition = Vector2.Lerp(menu.localPosition, targetPos, Time.deltaTime * menuMoveSpeed);
        menuIcon.localRotation = Quaternion.Slerp(menuIcon.localRotation, menuIconTargetRot, Time.deltaTime * menuIconRotationSpeed);
	}

    public void Options()
    {
        ToggleOpen();
    }
}
