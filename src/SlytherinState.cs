/*
 * Base for the Slytherin's states; each state is a component whose GameObject is active only while
 * it is the current state. Setup copies the rigidbody, target and animation controller from the
 * Slytherin, runs the subclass Initialize hook, then activates the object. PlayState starts the
 * behaviour and StopState ends it, while Rotate and the wall checks are shared helpers.
 */
using UnityEngine;

[System.Serializable]
public abstract class SlytherinState : MonoBehaviour {
    /// <summary>
    /// True once Setup has run. The Slytherin turns every state off in Awake, before any Setup.
    /// </summary>
    protected bool isInitialized { get { return slytherin != null; } }
    protected Slytherin slytherin;

    protected Rigidbody rb;
    protected Transform target;
    protected Transform myTransform;
    protected SlytherinAnimController animController;

    #region Public Methods

    public void Setup(Slytherin _slytherin) {
        slytherin = _slytherin;
        BaseInitialize();
        Initialize();
        // обязательно после инициализации
        SetActive(true);
    }

    private void BaseInitialize() {
        rb = slytherin.rb;
        // target is read at each Setup, so a state sees the Slytherin's target as of its latest
        // activation.
        target = slytherin.target;
        animController = slytherin.animController;
        myTransform = transform;
    }

    protected virtual void Initialize() {
    }

    public void SetActive(bool state) {
        gameObject.SetActive(state);
        // если состояние отключается сразу запускается метод StopState, так
        // как Unity может доволно долго отключать все корутины на объекте
        if (!state) StopState();
    }

    protected abstract void StopState();

    public abstract void PlayState();

    #endregion Public Methods

    #region Protected Methods

    protected void Rotate(Vector3 direction) {
        // An x of exactly zero faces right.
        if (direction.x < 0) {
            animController.TurnLeft();
        } else {
            animController.TurnRight();
        }
    }

    protected bool IsWallThere(Vector3 direction) {
        if (target != null) {
            // The ray runs from the muzzle only as far as the target, so walls beyond it do not
            // count.
            float dist = Vector3.Distance(target.position, slytherin.muzzle.position);
            if (Physics.Raycast(slytherin.muzzle.position, direction,
                    dist, slytherin.wallMask.value))
                return true;

            return false;
        }
        // With no target it reports a wall, so NotWallThere forbids shooting.
        return true;
    }

    protected bool NotWallThere(Vector3 direction) {
        return !IsWallThere(direction);
    }

    public virtual void AnimTriggered() {
    }

    #endregion Protected Methods
}
