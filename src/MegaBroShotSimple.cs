/*
 * Fires single aimed shots at the target once per shotPeriod. Each shot follows the shot animation
 * and is released by the OnShootTriggered animation event.
 */
using UnityEngine;

[System.Serializable]
public class MegaBroShotSimple : ShotBehavior
{
    [Space(6)]
    public float shotPeriod = 2f;
    public AudioClip shotSFX;

    private MegaBroSounds sounds;
    private MegaBroAnimator animator;
    private LayerMask wallMask;

    private float shotPeriodTimer;
    
    private bool isShooting;
    private bool waitAnimate;

    public void Initialize(Transform _target)
    {
        animator = MegaBro.instance.GetAnimator();
        wallMask = MegaBro.instance.GetWallMask();
        sounds = MegaBro.instance.GetSounds();
        target = _target;
    }

    public override void UpdateBehavior()
    {
        // The timer does not advance during the animation, so the period counts from the last
        // shot: with the default 2 s, each shot comes 2 s plus the wait for the event after the
        // previous one.
        if (!isShooting && ReadyForShot())
            StartShootingAnim();

        if (!waitAnimate && isShooting)
            Shot();
    }

    private bool ReadyForShot()
    {
        // Advances by the fixed step per call, so the period matches real seconds only when
        // UpdateBehavior runs once per physics step, as MegaBroShamanStateController calls it.
        shotPeriodTimer += Time.fixedDeltaTime;
        return shotPeriodTimer >= shotPeriod;
    }

    private void StartShootingAnim()
    {
        isShooting = true;
        waitAnimate = true;
        animator.PlayShot();
        SignOnshootTriggeredEvent();
    }

    private void SignOnshootTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnShootTriggered += StartShooting;
    }

    private void StartShooting()
    {
        UnsignOnshootTriggeredEvent();
        waitAnimate = false;
    }

    public void UnsignOnshootTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnShootTriggered -= StartShooting;
    }

    public override void Shot()
    {
        ResetShotPeriodTimer();
        var direction = GetDirection();
        // A blocked shot is dropped, yet ResetShotPeriodTimer has already cleared the timer and
        // isShooting, so the next try waits a full period.
        if (!Directions.IsWallThere(muzzle.position, direction,
            (target.position - muzzle.position).magnitude, wallMask))
        {
            var bullet = CreateBullet();
            bullet.Shot(direction, muzzle.position);
            sounds.PlayCustomShot(shotSFX);
        }
    }

    private void ResetShotPeriodTimer()
    {
        shotPeriodTimer = 0;
        isShooting = false;
    }

    private Vector3 GetDirection()
    {
        return (target.position - muzzle.position).normalized;
    }

    public void Reset()
    {
        shotPeriodTimer = 0;
        isShooting = false;
        waitAnimate = false;
    }
}
