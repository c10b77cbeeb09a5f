/*
 * Points one shared AudioSource at the given resource and plays it; callers reach it through the
 * singleton instance.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityUtils;

public class AudioPlayerSingleton : Singleton<AudioPlayerSingleton>
{
    [SerializeField] private AudioSource audioSource;

    public void PlaySound(AudioResource clip)
    {
        audioSource.resource = clip;
        // Play restarts the source, so a sound still playing is cut off.
        audioSource.Play();
    }
}
