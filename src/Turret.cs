/*
 * Enemy turret that, once it has a target, fires in repeating bursts of three shots and aims two
 * muzzles at the target each frame. TurretLifeAsync waits for a target, rests, then calls
 * StartShot three times. StartShot only triggers the shot animation; the bullet, the sound and the
 * muzzle reactivation happen in ShotImmediately when the animator raises its shot event. Awake
 * caches the animator and builds the muzzles that Start and SetTargetImmediately use, and Death
 * stops the coroutine that Rebirth restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Turret : Enemy
{
    [Space(6)]
    [Header("Turret properties:")]
    public TurretProperties properties;
    public TurretShotBegavior shotBehavior;

    [SerializeField] private TurretSFX turretSFX;
    [SerializeField] private LayerMask wallMask;

    [Space(6)]
    [SerializeField] private Transform separateMuzzleTransform;
    [SerializeField] private Transform bodyMuzzleTransform;

    [SerializeField] private GameObject laser;

    private TurretAnimator animator;
    private TurretMuzzle separateMuzzle;
    private TurretMuzzle bodyMuzzle;

    private void Awake()
    {
        Init();
    }

    private void Init()
    {
        curLifes = lifes;

        animator = GetComponentInChildren<TurretAnimator>();

        separateMuzzle = new TurretSeparateMuzzle(separateMuzzleTransform, animator);
        bodyMuzzle = new TurretBodyMuzzle(bodyMuzzleTransform, animator);
    }

    private void Start()
    {
        SignOnShotEvent();

        StartCoroutine("TurretLifeAsync");
    }

    /// <summary>
    /// Each pass: restDutation pause, shot, timeBetweenShots, shot, timeBetweenShots, shot. E.g.
    /// rest 2 and gap 0.5 give shots at 2, 2.5 and 3 seconds, and the next pass then rests again.
    /// </summary>
    private IEnumerator TurretLifeAsync()
    {
        while(true)
        {
            while (target == null) yield return null;

            yield return new WaitForSeconds(properties.restDutation);

            StartShot();

            yield return new WaitForSeconds(properties.timeBetweenShots);

            StartShot();

            yield return new WaitForSeconds(properties.timeBetweenShots);

            StartShot();
        }
    }

    private void StartShot()
    {
        // Each shot rechecks life, line of sight and SaveMeSystem, so a blocked shot is dropped
        // rather than delayed.
        if (CanShot())
        {
            animator.PlayShot();
            // The body muzzle stops turning while the shot animation plays, and ShotImmediately
            // turns it back on.
            bodyMuzzle.Deactivate();
        }
    }

    private bool CanShot()
    {
        return isAlive && shotBehavior.SeePlayer(wallMask) && !SaveMeSystem.isActive;
    }

    private void SignOnShotEvent()
    {
        TurretAnimatorEvents eventHandler = animator.GetEventHandler();

        // Raised through TurretAnimator.Handle_ShootTriggered, so the bullet leaves at that
        // animator callback rather than when StartShot is called.
        eventHandler.OnTurretShooted += ShotImmediately;
    }

    private void ShotImmediately()
    {
        turretSFX.PlayShotSFX();

        shotBehavior.Shot();

        bodyMuzzle.Activate();
    }

    private void UnsignOnShotEvent()
    {
        TurretAnimatorEvents eventHandler = animator.GetEventHandler();

        eventHandler.OnTurretShooted -= ShotImmediately;
    }

    public override void SetTargetImmediately(Transform _target)
    {
        // Only the first target is taken while alive; later calls with another target are ignored.
        if (isAlive && target == null)
        {
            base.SetTargetImmediately(_target);

            shotBehavior.SetTarget(_target);

            separateMuzzle.SetTarget(_target);
            bodyMuzzle.SetTarget(_target);

            animator.PlayIdle();
            turretSFX.PlayWakeUpSFX();
        }
    }

    private void OnDestroy()
    {
        UnsignOnShotEvent();
    }

    private void Update()
    {
        // The muzzles turn only while the target is within range and unobstructed.
        if(isAlive && shotBehavior.SeePlayer(wallMask))
        {
            SetActiveLaser(true);

            separateMuzzle.UpdateState();
            bodyMuzzle.UpdateState();
        }
    }

    private void LateUpdate()
    {
        // Switches the laser off when the target is out of sight, which Update never does.
        SetActiveLaser(isAlive && shotBehavior.SeePlayer(wallMask));
    }

    private void SetActiveLaser(bool state)
    {
        laser.SetActive(state);
    }

    public override void Hit(int damage, BulletType type)
    {
        // The bullet type is ignored, and every hit goes through the plain damage path.
        Hit(damage);
    }

    public override void Death()
    {
        base.Death();

        animator.PlayDeath();

        StopAllCoroutines();

        turretSFX.PlayDeathSFX();
    }

    public override void Rebirth()
    {
        base.Rebirth();

        animator.Rebirth();

        // Both muzzles are reactivated directly on rebirth instead of waiting for the wake-up
        // event.
        bodyMuzzle.Activate();
        separateMuzzle.Activate();

        GetComponentInChildren<PlayerRadar>().Scan();

        StartCoroutine("TurretLifeAsync");
    }
}
