/*
 * Base behaviour for one character state, each state being its own GameObject that PlayState shows
 * and StopState hides, identified by stateType through IsState. Subclasses override the empty
 * hooks for moving, shooting and animation-completion events.
 */
using UnityEngine;

public class MegaBroController : MonoBehaviour
{
    // Public member variables
    public MegaBroStateType stateType;
    public MegaBroSkin skinType;

    // Protected member variables
    protected Transform target;
    protected MegaBroSounds source;
    protected LayerMask wallMask;

    // Constructor
    public MegaBroController() { }

    // Method spécifiques à MegaBroController
    public virtual void Awake()
    {
        // Also checks this object itself; leaves source null if no MegaBroSounds exists, so
        // overriding Awake should call base.
        source = GetComponentInChildren<MegaBroSounds>();
    }

    public virtual void SetTarget(Transform _target)
    {
        target = _target;
    }

    public virtual void ShotImmediately() { }

    public virtual void Walk() { }

    public virtual void Stop() { }

    public virtual void DisappearanceComplete() { }

    public virtual void AppearanceComplete() { }

    public virtual void CastComplete() { }

    /// <summary>
    /// Deactivating the GameObject also halts this component's Update calls and coroutines.
    /// </summary>
    public void SetActive(bool state)
    {
        gameObject.SetActive(state);
    }

    public virtual void PlayState()
    {
        SetActive(true);
    }

    public virtual void StopState()
    {
        SetActive(false);
    }

    public bool IsState(MegaBroStateType _stateType)
    {
        return stateType.Equals(_stateType);
    }
}
