/*
 * Plays the boss's sound effects through an EnemySFX component taken from the same GameObject.
 * Every Play method relies on that component having been cached in Awake.
 */
using UnityEngine;

public class MegaBroSounds : MonoBehaviour
{
    public AudioClip walk;
    public AudioClip castTotems;
    public AudioClip appearance;
    public AudioClip disappearance;
    public AudioClip healing;
    public AudioClip rocketShot;
    public AudioClip energyShot;
    public AudioClip[] laughSounds;

    private EnemySFX source;

    void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        source = GetComponent<EnemySFX>();
    }

    public void PlayWalk()
    {
        source.PlaySFX(walk);
    }

    public void PlayCastTotemsSFX()
    {
        source.PlaySFX(castTotems);
    }

    public void PlayAppearanceSFX()
    {
        source.PlaySFX(appearance);
    }

    public void PlayDisappearanceSFX()
    {
        source.PlaySFX(disappearance);
    }

    public void PlayHealing()
    {
        source.PlaySFX(healing);
    }

    public void PlayRocketShot()
    {
        source.PlaySFX(rocketShot);
    }

    public void PlayEnergyShot()
    {
        source.PlaySFX(energyShot);
    }


    public void PlayCustomShot(AudioClip shotSFX)
    {
        source.PlaySFX(shotSFX);
    }

    public void PlayLaughSFX()
    {
        // Integer Random.Range excludes the upper bound, so every clip can be picked; an empty
        // array gives index 0, which is out of range.
        int index = Random.Range(0, laughSounds.Length);
        source.PlaySFX(laughSounds[index]);
    }
}
