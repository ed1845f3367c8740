/*
 * Maps the unicorn's states to clips on the EnemySFX on the same GameObject. The run clip loops
 * until StopRun, and the other clips play as one-shots over it.
 */
using UnityEngine;

public class UnicornSFX : MonoBehaviour
{
    /// <summary>
    /// The EnemySFX on this GameObject, fetched in Awake.
    /// </summary>
    private EnemySFX player;

    [SerializeField] private AudioClip runSFX;
    [SerializeField] private AudioClip aggressiveSFX;
    [SerializeField] private AudioClip brakingSFX;
    [SerializeField] private AudioClip deathSFX;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        player = GetComponent<EnemySFX>();
    }

    public void PlayRun()
    {
        Debug.Log("Sound manager sfx: " + SoundManager.sfxVolume);
        player.PlayLoop(runSFX);
    }

    public void StopRun()
    {
        // Stops the EnemySFX source and clears its loop flag; Unicorn.Death calls this before
        // playing the death one-shot.
        player.Stop();
    }

    public void PlayAggressive()
    {
        player.PlaySFX(aggressiveSFX);
    }

    public void PlayBraking()
    {
        player.PlaySFX(brakingSFX);
    }

    public void PlayDeath()
    {
        player.PlaySFX(deathSFX);
    }
}
