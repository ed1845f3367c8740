/*
 * Plays the unicorn's animations through Animator triggers and turns its model left or right by
 * setting this transform's y rotation to 180 or 0. Unicorn calls one Play method per state. The
 * Animator and Unicorn references are fetched on the first OnEnable, and every enable checks
 * whether the unicorn is already dead.
 */
using UnityEngine;

public class UnicornAnimator : MonoBehaviour
{
    public ParticleSystem deathFX;

    private Animator animator;
    private Unicorn unicorn;

    private Vector3 leftSide = new Vector3(0, 180, 0);
    private Vector3 rightSide = new Vector3(0, 0, 0);

    private bool isInitialized;

    private const string TRIGGER_AGGRESSIVE = "aggressive";
    private const string TRIGGER_RUN = "run";
    private const string TRIGGER_BRAKING = "braking";
    private const string TRIGGER_IDLE = "idle";
    private const string TRIGGER_WALK = "walk";
    private const string TRIGGER_HIT = "hit";
    private const string TRIGGER_RESET = "reset";
    private const string TRIGGER_DEATH = "death";
    private const string TRIGGER_ALREADY_DEAD = "already_dead";

    /// <summary>
    /// Runs on every enable, but Initialize looks up the components only the first time.
    /// </summary>
    private void OnEnable()
    {
        Initialize();
        Setup();
    }

    private void Initialize()
    {
        if (!isInitialized)
        {
            animator = GetComponent<Animator>();
            unicorn = GetComponentInParent<Unicorn>();

            isInitialized = true;
        }
    }

    private void Setup()
    {
        // Sets already_dead when the object is enabled after the unicorn has died.
        if (unicorn.isDead)
        {
            animator.SetTrigger(TRIGGER_ALREADY_DEAD);
        }
    }

    public void PlayIdle()
    {
        animator.SetTrigger(TRIGGER_IDLE);
    }

    public void PlayAggressive()
    {
        animator.SetTrigger(TRIGGER_AGGRESSIVE);
    }

    public void PlayRun()
    {
        animator.SetTrigger(TRIGGER_RUN);
    }

    public void PlayBraking()
    {
        animator.SetTrigger(TRIGGER_BRAKING);
    }

    public void PlayWalk()
    {
        animator.SetTrigger(TRIGGER_WALK);
    }

    public void PlayHit()
    {
        animator.SetTrigger(TRIGGER_HIT);
    }

    public void PlayDeath()
    {
        animator.SetTrigger(TRIGGER_DEATH);
        // Plays the referenced particle system where it is, instead of spawning a new instance.
        deathFX.Play();
    }

    public void TurnLeft()
    {
        transform.localEulerAngles = leftSide;
    }

    public void TurnRight()
    {
        transform.localEulerAngles = rightSide;
    }

    /// <summary>
    /// Clears every pending trigger, death and already_dead included, before firing reset, so
    /// triggers set before death are not consumed after Rebirth.
    /// </summary>
    public void ResetAllAnimations()
    {
        animator.ResetTrigger(TRIGGER_AGGRESSIVE);
        animator.ResetTrigger(TRIGGER_RUN);
        animator.ResetTrigger(TRIGGER_BRAKING);
        animator.ResetTrigger(TRIGGER_IDLE);
        animator.ResetTrigger(TRIGGER_WALK);
        animator.ResetTrigger(TRIGGER_HIT);
        animator.ResetTrigger(TRIGGER_DEATH);
        animator.ResetTrigger(TRIGGER_ALREADY_DEAD);
        animator.SetTrigger(TRIGGER_RESET);
    }
}
