/*
 * Serializable bundle of the turret's wake-up, shot and death clips. Each plays as a one-shot
 * through the assigned EnemySFX, so all three share its 3D settings and sfx volume.
 */
using UnityEngine;
using System;

[Serializable]
public class TurretSFX
{
    public AudioClip wakeUpSFX;
    public AudioClip shotSFX;
    public AudioClip deathSFX;

    [Space]
    [SerializeField] private EnemySFX enemySFX;

    public void PlayWakeUpSFX()
    {
        enemySFX.PlaySFX(wakeUpSFX);
    }

    public void PlayShotSFX()
    {
        enemySFX.PlaySFX(shotSFX);
    }

    public void PlayDeathSFX()
    {
        enemySFX.PlaySFX(deathSFX);
    }
}
