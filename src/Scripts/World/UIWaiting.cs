using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the waiting and result panels of the world-space HUD by animating mask image fills
/// through UIEffects.
/// </summary>
public class UIWaiting : MonoBehaviour
{
    public CanvasGroup canvasgroup_waitingui;
    public Image mask_waitingui;
    public Button button_spawn;
    public float transitionSpeed;

    [Space(10)]

    public Text text_result;
    public Image mask_resultui;
    public float resultTransitionSpeed;

    /// <summary>
    /// Call this function to display either a winning or loss message to the player. Based on the given bool.
    /// </summary>
    /// <param name="_winner"></param>
    public void UpdateResultsUI(bool _winner)
    {
        // Sets only text and colour. ShowResultUI makes the result visible.
        if(_winner)
        {
            text_result.text = List.text_result_winning;
            text_result.color = ColorPalette.current.color_ui_friendly;
        }
        else
        {
            text_result.text = List.text_result_loss;
            text_result.color = ColorPalette.current.color_ui_enemy;
        }
    }

    /// <summary>
    /// Display the resutls UI parented under WorldSpaceUIHud.
    /// </summary>
    public void ShowResultUI()
    {
        UIEffects.current.ImageFillShow(mask_resultui, resultTransitionSpeed);
    }

    /// <summary>
    /// Hide the results UI parented under WorldSpace HUD.
    /// </summary>
    public void HideResultUI()
    {
        UIEffects.current.ImageFillHide(mask_resultui, resultTransitionSpeed);
    }

    /// <summary>
    /// Show the waiting UI.
    /// </summary>
    public void ShowWaitingUI()
    {
        // Interaction is enabled at once, before the fill transition finishes.
        canvasgroup_waitingui.interactable = true;
        UIEffects.current.ImageFillShow(mask_waitingui, transitionSpeed);
    }

    /// <summary>
    /// Hide the waiting UI.
    /// </summary>
    public void HideWaitingUI()
    {
        // Interaction stops at once while the mask is still hiding.
        canvasgroup_waitingui.interactable = false;
        UIEffects.current.ImageFillHide(mask_waitingui, transitionSpeed);
    }
}
