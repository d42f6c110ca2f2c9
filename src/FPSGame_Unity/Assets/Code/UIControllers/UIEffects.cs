/*
 * Animates the fill amount of UI Images over time. Callers queue an image to fill up or empty out
 * at a given rate per second, and Update advances each queued image every frame until it is full
 * or empty. A new call takes the image out of both queues first, so it reverses an earlier call
 * from the current fill. Callers reach the instance through the static current, which Awake sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class controls Unity's UI effects, such as image fills over time
/// </summary>
public class UIEffects : MonoBehaviour
{
    /// <summary>Static reference to this class</summary>
    public static UIEffects current;

    protected List<Image> imageFillsShow = new List<Image>();
    protected Dictionary<Image, float> imageFillsShowSpeeds = new Dictionary<Image, float>();

    protected List<Image> imageFillsHide = new List<Image>();
    protected Dictionary<Image, float> imageFillsHideSpeeds = new Dictionary<Image, float>();

    protected void Awake()
    {
        current = this;
    }

    /// <summary>
    /// Fills the image over time
    /// </summary>
    public void ImageFillShow(Image _image, float _speed)
    {
        ContainsImage(_image);

        imageFillsShow.Add(_image);
        // The indexer overwrites the speed from an earlier call rather than throwing on a repeated
        // key.
        imageFillsShowSpeeds[_image] = _speed;
    }

    /// <summary>
    /// Empties the image over time
    /// </summary>
    public void ImageFillHide(Image _image, float _speed)
    {
        ContainsImage(_image);

        imageFillsHide.Add(_image);
        imageFillsHideSpeeds[_image] = _speed;
    }

    protected void ContainsImage(Image _image)
    {
        if (imageFillsShow.Contains(_image))
            imageFillsShow.Remove(_image);

        if (imageFillsHide.Contains(_image))
            imageFillsHide.Remove(_image);
    }

    protected void Update()
    {
        ShowImageFills();
        HideImageFills();
    }

    protected void ShowImageFills()
    {
        for (int i = 0; i < imageFillsShow.Count; i++)
        {
            imageFillsShow[i].fillAmount += Time.deltaTime * imageFillsShowSpeeds[imageFillsShow[i]];
            // Image clamps fillAmount to 0..1, so this exact comparison is met at the end; e.g.
            // speed 2 from 0 finishes after about half a second.
            if (imageFillsShow[i].fillAmount == 1f)
            {
                imageFillsShow.RemoveAt(i);
                // Step back so the image shifted into slot i is not skipped.
                i--;
            }
        }
    }

    protected void HideImageFills()
    {
        for (int i = 0; i < imageFillsHide.Count; i++)
        {
            imageFillsHide[i].fillAmount -= Time.deltaTime * imageFillsHideSpeeds[imageFillsHide[i]];
            if (imageFillsHide[i].fillAmount == 0f)
            {
                imageFillsHide.RemoveAt(i);
                i--;
            }
        }
    }
}
