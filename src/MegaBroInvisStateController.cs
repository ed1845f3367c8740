/*
 * Runs a boss state that loops forever: rest, sink out of sight, travel a random distance
 * underground, resurface, then fire a ring of shots. Each phase except the walk starts by setting
 * a flag in MegaBroInvisStateInfo and subscribing to a MegaBroAnimatorEvents event, and the
 * animation event clears the flag. The LiveAsync coroutine waits frame by frame for each flag.
 * StopState removes every subscription and, if it interrupts a hidden phase, plays the appearance
 * animation and switches colliders back on.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Stored in a controller field, so its setters change that field in place; calling them on a local
/// copy would not update the controller's state.
/// </summary>
public struct MegaBroInvisStateInfo
{
    public bool isUndergroundWalking { get; private set; }
    public bool isDisappearancing { get; private set; }
    public bool isAppearancing { get; private set; }
    public bool isWalkingOver => walkedDistance > distance;

    public float distance { get; private set; }
    public float walkedDistance { get; private set; }

    public void IncreaseWalkedDistance(float step) => walkedDistance += step;

    public void ResetWalkedDistance() => walkedDistance = 0;

    public void SetDistance(float _distance) => distance = _distance;

    public void WalkingOver() => isUndergroundWalking = false;
    public void WalkingStart() => isUndergroundWalking = true;
    public void DisappearanceStart() => isDisappearancing = true;
    public void DisappearanceOver() => isDisappearancing = false;
    public void AppearanceStart() => isAppearancing = true;
    public void AppearanceOver() => isAppearancing = false;

    /// <summary>
    /// Leaves distance as it is; StartWalking rolls a new one before every walk.
    /// </summary>
    public void ResetInfo()
    {
        isUndergroundWalking = false;
        isDisappearancing = false;
        isAppearancing = false;
        walkedDistance = 0;
    }
}

public class MegaBroInvisStateController : MegaBroController
{
    public MegaBroInvisStateProperties props;

    [Space(6)]
    public MegaBroShotInvis shotBehavior;

    private MegaBroInvisStateInfo stateInfo;
    private MegaBroAnimator animator;
    private Rigidbody rb;
    private Vector3 direction;

    /// <summary>
    /// Makes Init run only on the first PlayState, so a re-entered state keeps its cached
    /// components and its stateInfo.
    /// </summary>
    private bool isInitialized;

    public override void PlayState()
    {
        base.PlayState();
        Init();
        SignOnTurnCollidersEvents();
        StartCoroutine("LiveAsync");
    }

    private void Init()
    {
        if (!isInitialized)
        {
            stateInfo = new MegaBroInvisStateInfo();
            rb = GetComponentInParent<Rigidbody>();
            animator = MegaBro.instance.GetAnimator();
            wallMask = MegaBro.instance.GetWallMask();
            shotBehavior.Initialize();
            isInitialized = true;
        }
    }

    private void SignOnTurnCollidersEvents()
    {
        MegaBroAnimatorEvents.OnNeedTurnOnColliders += TurnOnColliders;
        MegaBroAnimatorEvents.OnNeedTurnOffColliders += TurnOffColliders;
    }

    private void TurnOnColliders() => MegaBro.instance.SetActiveColliders(true);

    private void TurnOffColliders() => MegaBro.instance.SetActiveColliders(false);

    private IEnumerator LiveAsync()
    {
        animator.PlayIdle();
        while (true)
        {
            float restDuration = props.restDuration;
            yield return new WaitForSeconds(restDuration);

            Disappearance();
            // Only DisappearanceIsOver clears this flag, on the OnDisappearedTriggered animation
            // event, so without that event the loop waits here indefinitely.
            while (stateInfo.isDisappearancing)
            {
                yield return null;
            }

            StartWalking();
            // WalkUnderground clears the flag itself once the rolled distance is exceeded.
            while (stateInfo.isUndergroundWalking)
            {
                WalkUnderground();
                yield return null;
            }

            Appearance();
            while (stateInfo.isAppearancing)
            {
                yield return null;
            }

            // MegaBroShotInvis clears isShooting when its shoot animation event fires, and the
            // cycle then restarts with the rest delay.
            shotBehavior.Shot();
            while (shotBehavior.isShooting)
            {
                yield return null;
            }
        }
    }

    private void Disappearance()
    {
        animator.PlayDisappearance();
        SignOnDisappearanceTriggered();
        stateInfo.DisappearanceStart();
    }

    private void SignOnDisappearanceTriggered()
    {
        MegaBroAnimatorEvents.OnDisappearedTriggered += DisappearanceIsOver;
    }

    private void DisappearanceIsOver()
    {
        stateInfo.DisappearanceOver();
        UnsignOnDisappearanceTriggered();
    }

    private void UnsignOnDisappearanceTriggered()
    {
        MegaBroAnimatorEvents.OnDisappearedTriggered -= DisappearanceIsOver;
    }

    public void StartWalking()
    {
        stateInfo.ResetWalkedDistance();
        // Float Random.Range includes both bounds, so the walk length is any value from
        // minDistance to maxDistance.
        stateInfo.SetDistance(Random.Range(props.minDistance, props.maxDistance));
        direction = GetRandomDirection(stateInfo.distance);
        stateInfo.WalkingStart();
    }

    private Vector3 GetRandomDirection(float maxDistance)
    {
        // Only directions with no wall within the walk length plus a 2 unit margin are offered;
        // with none free the direction is zero, so the walk still counts out its distance while
        // the body stays in place.
        var availableDirections = Directions.GetAvailableDirections(Directions.EightDirections,
            rb.position, maxDistance + 2f, wallMask);
        if (availableDirections.Length == 0) return Vector3.zero;
        int randomIndex = Random.Range(0, availableDirections.Length);
        return availableDirections[randomIndex];
    }

    private void WalkUnderground()
    {
        // The distance is counted before the check, so the step that passes it is not moved: with
        // distance 5, speed 2 and 0.5 s frames, five 1-unit moves happen and the sixth frame ends
        // the walk.
        float step = props.undgrndSpeed * Time.deltaTime;
        stateInfo.IncreaseWalkedDistance(step);
        if (stateInfo.isWalkingOver)
        {
            stateInfo.WalkingOver();
            return;
        }
        rb.MovePosition(rb.position += direction * step);
    }

    private void Appearance()
    {
        animator.PlayAppearance();
        SignOnAppearanceTriggeredEvent();
        stateInfo.AppearanceStart();
    }

    private void SignOnAppearanceTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnAppearedTriggered += AppearanceOver;
    }

    private void AppearanceOver()
    {
        UnsignOnAppearanceTriggeredEvent();
        stateInfo.AppearanceOver();
    }

    private void UnsignOnAppearanceTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnAppearedTriggered -= AppearanceOver;
    }

    public override void StopState()
    {
        base.StopState();
        UnsignOnTurnCollidersEvents();
        // Removing a handler that is not subscribed has no effect, so these calls are harmless
        // whichever phase was running.
        UnsignOnDisappearanceTriggered();
        UnsignOnAppearanceTriggeredEvent();
        // A stop during the disappearance, or while underground and still alive, shows the boss
        // again and re-enables its colliders; a stop during the appearance phase skips this.
        if (stateInfo.isDisappearancing || (stateInfo.isUndergroundWalking && MegaBro.instance.isAlive))
        {
            animator.PlayAppearance();
            TurnOnColliders();
        }
        stateInfo.ResetInfo();
    }

    private void UnsignOnTurnCollidersEvents()
    {
        MegaBroAnimatorEvents.OnNeedTurnOnColliders -= TurnOnColliders;
        MegaBroAnimatorEvents.OnNeedTurnOffColliders -= TurnOffColliders;
    }
}
