/*
 * Fires a ring of bullets, one along each of Directions.EightDirections from the muzzle, when the
 * shoot animation event arrives after Shot has started the animation. isShooting is true from Shot
 * until that event, and MegaBroInvisStateController waits on it.
 */
using System;
using UnityEngine;

[Serializable]
public class MegaBroShotInvis : ShotBehavior
{
    private MegaBroAnimator animator;
    private MegaBroSounds sounds;

    public bool isShooting { get; private set; }

    public void Initialize()
    {
        animator = MegaBro.instance.GetAnimator();
        sounds = MegaBro.instance.GetSounds();
    }

    public override void Shot()
    {
        animator.PlayShot();
        SignOnShootTriggeredEvent();
        isShooting = true;
    }

    private void SignOnShootTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnShootTriggered += ShotImmediately;
    }

    private void ShotImmediately()
    {
        UnsignOnShootTriggeredEvent();
        var directions = Directions.EightDirections;
        foreach (var dir in directions)
            ShotIntoDirection(dir);
        sounds.PlayEnergyShot();
        isShooting = false;
    }

    public void UnsignOnShootTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnShootTriggered -= ShotImmediately;
    }

    private void ShotIntoDirection(Vector3 direction)
    {
        // No wall check is made, so every direction gets a bullet.
        var bullet = UnityEngine.Object.Instantiate(bulletPref);
        bullet.Shot(direction, muzzle.position);
    }
}
