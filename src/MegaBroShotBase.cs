/*
 * Fires bursts of aimed shots at the target. After durationBetweenQueue seconds it plays the shot
 * animation and waits for the OnShootTriggered animation event. It then fires one shot every
 * durationBetweenShots until queueCount shots have gone off. Its timers advance by Time.deltaTime
 * on each UpdateBehavior call.
 */
using UnityEngine;

[System.Serializable]
public class MegaBroShotBase : ShotBehavior
{
    [Space(6)]
    public int queueCount = 3;
    public float durationBetweenShots = 0.4f;
    public float durationBetweenQueue = 5f;

    private MegaBroSounds sounds;
    private MegaBroAnimator animator;
    private LayerMask wallMask;

    private float oneShotTimer;
    private float queueTimer;
    private int queueShotsCounter;
    private bool isShooting;
    private bool waitAnimate;

    public void Initialize()
    {
        animator = MegaBro.instance.GetAnimator();
        wallMask = MegaBro.instance.GetWallMask();
        sounds = MegaBro.instance.GetSounds();
    }

    public override void Shot()
    {
        ResetOneShotTimer();
        var direction = GetDirection();
        // A blocked shot creates no bullet but still resets the shot timer and still counts toward
        // the burst.
        if (!Directions.IsWallThere(muzzle.position, direction,
            (target.position - muzzle.position).magnitude, wallMask))
        {
            var bullet = CreateBullet();
            bullet.Shot(direction, muzzle.position);
            sounds.PlayEnergyShot();
        }
    }

    private void ResetOneShotTimer()
    {
        oneShotTimer = 0;
    }

    private Vector3 GetDirection()
    {
        return (target.position - muzzle.position).normalized;
    }

    public override void UpdateBehavior()
    {
        // queueTimer advances only while no burst is running, because the && skips ReadyForQueue
        // otherwise.
        if (!isShooting && ReadyForQueue())
            StartShootingAnim();

        if (!waitAnimate && isShooting)
            TryToShot();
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

    private void TryToShot()
    {
        ResetQueueTimer();
        // The first shot comes one full interval after the animation event. With the defaults,
        // shots fire at 0.4, 0.8 and 1.2 s, and the next animation starts 5 s after the third.
        if (ReadyForShot())
        {
            Shot();
            if (IsEnoughShots())
                StopAndReset();
        }
    }

    private void ResetQueueTimer()
    {
        queueTimer = 0;
    }

    private bool IsEnoughShots()
    {
        queueShotsCounter++;
        return queueShotsCounter >= queueCount;
    }

    private bool ReadyForQueue()
    {
        queueTimer += Time.deltaTime;
        return queueTimer >= durationBetweenQueue;
    }

    private bool ReadyForShot()
    {
        oneShotTimer += Time.deltaTime;
        return oneShotTimer >= durationBetweenShots;
    }

    private void StopAndReset()
    {
        oneShotTimer = 0f;
        queueTimer = 0f;
        queueShotsCounter = 0;
        isShooting = false;
        waitAnimate = false;
    }
}
