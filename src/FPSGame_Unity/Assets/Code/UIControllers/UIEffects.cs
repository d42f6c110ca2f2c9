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
    protected float[] imageFillsShowSpeeds = new float[999];

    protected List<Image> imageFillsHide = new List<Image>();
    protected float[] imageFillsHideSpeeds = new float[999];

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
        imageFillsShowSpeeds[imageFillsShow.IndexOf(_image)] = _speed;
    }

    /// <summary>
    /// Empties the image over time
    /// </summary>
    public void ImageFillHide(Image _image, float _speed)
    {
        ContainsImage(_image);

        imageFillsHide.Add(_image);
        imageFillsHideSpeeds[imageFillsHide.IndexOf(_image)] = _speed;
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
            imageFillsShow[i].fillAmount += Time.deltaTime * imageFillsShowSpeeds[i];
            if (imageFillsShow[i].fillAmount == 1f)
            {
                imageFillsShow.RemoveAt(i);
            }
        }
    }

    protected void HideImageFills()
    {
        for (int i = 0; i < imageFillsHide.Count; i++)
        {
            imageFillsHide[i].fillAmount -= Time.deltaTime * imageFillsHideSpeeds[i];
            if (imageFillsHide[i].fillAmount == 0f)
            {
                imageFillsHide.RemoveAt(i);
            }
        }
    }
}
