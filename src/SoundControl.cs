/*
 * Awake makes this Instance; PlaySound plays the clip loaded from Sound/name once on its audio
 * source.
 */
using UnityEngine;

public class SoundControl : MonoBehaviour
{
    public static SoundControl Instance;
    public AudioSource audioSource;

    void Awake()
    {
        Instance = this;
    }

    public void PlaySound(string name, float volume = 1)
    {
        audioSource.PlayOneShot(Resources.Load<AudioClip>("Sound/" + name), volume);
    }
}
