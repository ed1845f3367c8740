/*
 * Sets up the attached AudioSource as a fully 3D sound with linear falloff between minDistance and
 * maxDistance, and plays one-shot or looping enemy clips through it. ExecuteInEditMode together
 * with OnValidate reapplies these settings whenever Inspector values change.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource)), ExecuteInEditMode]
public class EnemySFX : MonoBehaviour
{
    private AudioSource source;

    public float minDistance = 20;
    public float maxDistance = 30;

    public bool loop
    {
        get { return source.loop; }
    }

    private void OnEnable()
    {
        Initialize();
    }

    private void OnValidate()
    {
        Initialize();
    }

    private void Initialize()
    {
        source = GetComponent<AudioSource>();

        source.minDistance = minDistance;
        source.maxDistance = maxDistance;

        source.playOnAwake = false;
        source.spatialBlend = 1;

        source.rolloffMode = AudioRolloffMode.Linear;
    }

    public void PlaySFX(AudioClip clip)
    {
        // One-shots use the global SoundManager.sfxVolume and play over any looping clip without
        // replacing it.
        source.PlayOneShot(clip, SoundManager.sfxVolume);
    }

    public void Stop()
    {
        source.Stop();
        // Also clears loop, so the loop property reports false after stopping.
        source.loop = false;
    }

    public void PlayLoop(AudioClip clip)
    {
        source.clip = clip;
        source.loop = true;
        source.Play();
    }
}
