using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// This class is a generic animator for frame based animation with an image component
/// </summary>
public class SpriteAnimator : MonoBehaviour
{
    /// <summary>The image component that will be animated</summary>
    protected Image image;
    /// <summary>The array of sprites shown as the animation</summary>
    public Sprite[] spriteAnimation;
    /// <summary>How many ticks of the animation should be played per second</summary>
    public float ratePerSecond;
    /// <summary>The color of the images</summary>
    public Color spriteColor;

    /// <summary>
    /// The color is applied once at start. Later changes to spriteColor are not picked up.
    /// </summary>
    protected void Start()
    {
        image = GetComponent<Image>();

        image.color = spriteColor;

        StartCoroutine(PlayAnimation());
    }

    /// <summary>
    /// Plays the sprite animation in an endless loop
    /// </summary>
    protected IEnumerator PlayAnimation()
    {
        while (true)
        {
            for (int i = 0; i < spriteAnimation.Length; i++)
            {
                image.sprite = spriteAnimation[i];
                // Each sprite is shown for 1/ratePerSecond seconds, e.g. a rate of 12 gives about
                // 0.083 s per sprite. A rate of 0 gives an infinite wait, so the first sprite
                // stays.
                yield return new WaitForSeconds(1f / ratePerSecond);
            }
        }
    }
}
