using UnityEngine;

/// <summary>
/// Picks a random clip; stepSounds must not be empty or indexing throws.
/// </summary>
public class CharacterMoveSFX : MonoBehaviour
{
    public AudioClip[] stepSounds;

    public void PlayRandomStep()
    {
        AudioClip clip = GetRandomStep();
        SFXManager.PlaySFX(clip);
    }

    AudioClip GetRandomStep()
    {
        // The int overload excludes the upper bound, so id stays within the array.
        int id = Random.Range(0, stepSounds.Length);
        return stepSounds[id];
    }
}
