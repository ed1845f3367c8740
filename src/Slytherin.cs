/*
 * Runs a burrowing enemy as a state machine whose states are SlytherinState components, with one
 * active at a time. SetState deactivates all seven, records the previous state and sets up the new
 * one. In the states shown, walking leads to shooting, and shooting leads on to hiding and then
 * walking underground when it followed a walk. Shooting that followed showing leads to resting and
 * back to walking. Animation callbacks arrive through SlytherinAnimTrigger, and StateTriggered
 * hands them to the current state; hits, death and rebirth interrupt the cycle.
 */
using UnityEngine;

public class Slytherin : Enemy
{
    [Header("Slytherin properties:")]
    public LayerMask wallMask;
    public EnemyBullet bulletPref;
    public Transform muzzle;
    public PlayerRadar playerRadar;

    [Space(6)]
    public AudioClip deathSFX;
    public AudioClip hitSFX;

    [Space(6)]
    [Header("Slytherin states	:")]
    public SlytherinState idleState;
    public SlytherinState walkingState;
    public SlytherinState shootingState;

    public SlytherinState hideState;
    public SlytherinState walkingUndergroundState;
    public SlytherinState showingState;
    public SlytherinState restingState;

    /// <summary>
    /// ShootingIsOver picks the next state from previousState, so it must hold the state that was
    /// current before shooting.
    /// </summary>
    private SlytherinState currentState;
    private SlytherinState previousState;

    #region Public Fields

    /// <summary>
    /// Set in Init and read by each state in Setup.
    /// </summary>
    public Rigidbody rb { get; private set; }
    public SlytherinAnimController animController { get; private set; }

    #endregion Public Fields

    #region MonoBehaviour API

    private void Awake()
    {
        Init();
        // Runs before Start and before any state's Setup, so StopState is called on states that
        // have no Slytherin yet.
        TurnOffAllStates();
    }

    #endregion MonoBehaviour API

    private void Init()
    {
        rb = GetComponent<Rigidbody>();
        animController = GetComponentInChildren<SlytherinAnimController>();
        curLifes = lifes;
    }

    private void TurnOffAllStates()
    {
        idleState.SetActive(false);
        walkingState.SetActive(false);
        shootingState.SetActive(false);

        hideState.SetActive(false);
        walkingUndergroundState.SetActive(false);
        showingState.SetActive(false);
        restingState.SetActive(false);
    }

    private void Start()
    {
        SetState(idleState);
    }

    public void SetState(SlytherinState newState)
    {
        // Turning every state off first stops the old state's coroutines through StopState before
        // the new one starts.
        TurnOffAllStates();
        previousState = currentState;
        currentState = newState;

        currentState.Setup(this);
        currentState.PlayState();
    }

    public void ShootingIsOver()
    {
        // Any other previous state, including null after a hit, leaves shooting as the current
        // state.
        if (previousState == walkingState) SetState(hideState);
        else if (previousState == showingState) SetState(restingState);
    }

    public void SetWalkingUndergroundState()
    {
        SetState(walkingUndergroundState);
    }

    public void SetShowingState()
    {
        SetState(showingState);
    }

    public void SetShootingState()
    {
        SetState(shootingState);
    }

    public void SetWalkingState()
    {
        SetState(walkingState);
    }

    public void StateTriggered()
    {
        // The state is null after a hit, so callbacks are dropped until a new state is set.
        if (currentState != null)
            currentState.AnimTriggered();
    }

    public override void SetTarget(Transform _target)
    {
        // Each call while alive schedules another ReactDelay.
        if (isAlive)
        {
            SetTargetImmediately(_target);
            // рандомная задержка перед началом действий слизерина
            float delay = Random.Range(0, 0.8f);
            // For example, a draw of 0.3 starts walking 0.3 seconds later.
            Invoke(nameof(ReactDelay), delay);
        }
    }

    private void ReactDelay()
    {
        SetState(walkingState);
    }

    // направление к цели сверху стрельбы
    public Vector3 GetDirectionNormalized()
    {
        return (target.position - rb.position).normalized;
    }

    // направление к цели от дульного среза
    public Vector3 GetDirectionMuzzleNormalized()
    {
        return (target.position - muzzle.position).normalized;
    }

    public override void Hit(int damage, BulletType type)
    {
        Hit(damage);
        // A hit that does not kill leaves no current state. SlytherinAnimTrigger.Disappeared is a
        // call that sets one again.
        if (isAlive)
        {
            TurnOffAllStates();
            currentState = null;
            animController.ResetAllTriggers();
            animController.Hit();
            PlaySFX(hitSFX);
        }
    }

    /// <summary>
    /// A delayed hit is ignored while either hitBoxCollider or solidCollider is disabled.
    /// </summary>
    public override void HitDelay(int damage, float delay, BulletType type)
    {
        // если стреляли перед тем как слизерин ушел под землю то
        if (!hitBoxCollider.enabled || !solidCollider.enabled)
            return;

        base.HitDelay(damage, delay, type);
    }

    public override void Death()
    {
        base.Death();
        animController.Death();
        PlaySFX(deathSFX);
        TurnOffAllStates();
        // Cancels a pending ReactDelay, so a Slytherin killed during its start delay does not
        // begin walking.
        CancelInvoke(nameof(ReactDelay));
    }

    public override void Rebirth()
    {
        base.Rebirth();
        // Init refills health and fetches the rigidbody and animation controller again. The
        // resting state then turns the colliders on and starts walking after restTime.
        Init();
        playerRadar.Scan();
        animController.Rebirth();
        SetState(restingState);
    }
}
