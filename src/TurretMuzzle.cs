/*
 * Base for a plain-class turret muzzle that turns toward a target each time UpdateState is called,
 * but only while active. Its constructor subscribes Activate to the animator's wake-up event, so
 * that event switches it on. Subclasses override Rotate with the actual aiming.
 */
using UnityEngine;

public class TurretMuzzle
{
    protected Transform muzzle;
    protected Transform target;

    protected TurretAnimatorEvents eventHandler;

    protected bool isActive;

    protected TurretMuzzle()
    {

    }

    public TurretMuzzle(Transform _muzzle, TurretAnimator _animator)
    {
        muzzle = _muzzle;
        eventHandler = _animator.GetEventHandler();

        SignOnWokeUpEvent();
    }

    private void SignOnWokeUpEvent()
    {
        eventHandler.OnTurretWokeUp += Activate;
    }

    public void Activate()
    {
        isActive = true;
    }

    public void Deactivate()
    {
        isActive = false;
    }

    private void OnDestroy()
    {
        UnsignOnWokeUpEvent();
    }

    private void UnsignOnWokeUpEvent()
    {
        eventHandler.OnTurretWokeUp -= Activate;
    }

    public void SetTarget(Transform _target)
    {
        target = _target;
    }

    public void UpdateState()
    {
        if(CanRotate())
        {
            Rotate();
        }
    }

    /// <summary>
    /// The muzzle transform, the target and the active flag must all be present, and a muzzle
    /// starts inactive until Activate runs.
    /// </summary>
    private bool CanRotate()
    {
        return isActive && muzzle != null && target != null;
    }

    protected virtual void Rotate()
    {
        // The base version only logs, and each subclass replaces it.
        Debug.Log("Rotating muzzle: " + muzzle.name);
    }
}
