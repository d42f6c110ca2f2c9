/*
 * Plays a random button-click clip through this object's AudioSource, reached by other scripts
 * through current.
 */
using UnityEngine;

public class GlobalSoundsController : MonoBehaviour
{
    public static GlobalSoundsController current;

    private AudioSource audioSource;

    public AudioClip[] buttonClick;

    void Start()
    {
        current = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void PlayButtonClickSound()
    {
        PlaySound(buttonClick);
    }

    void PlaySound(AudioClip[] _clips)
    {
        // Integer Range excludes its max, so any clip can play; needs at least one clip.
        audioSource.PlayOneShot(_clips[Random.Range(0, _clips.Length)]);
    }
}
