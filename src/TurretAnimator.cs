/*
 * Drives the turret's Animator through named triggers and an idle bool, and owns the
 * TurretAnimatorEvents object that Turret and its muzzles subscribe to. Handle_WokeUpTriggered and
 * Handle_ShootTriggered forward to that object. GetEventHandler creates the object on demand, so
 * subscribers that ask before Awake still share the same instance.
 */
using UnityEngine;

public class TurretAnimator : MonoBehaviour
{
    public ParticleSystem fxDeathPref;

    private TurretAnimatorEvents events;
    private Animator animator;

    private Enemy baseEnemy;

    private const string TRIGGER_DEATH = "death";
    private const string TRIGGER_SHOT = "shot";
    private const string TRIGGER_ALREADY_DEAD = "already_dead";

    private const string BOOLEAN_IDLE = "idle";

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        animator = GetComponent<Animator>();
        baseEnemy = GetComponentInParent<Enemy>();

        TryToCreateEventsHandler();
    }

    private void TryToCreateEventsHandler()
    {
        if(events == null)
        {
            events = new TurretAnimatorEvents();
        }
    }

    private void OnEnable()
    {
        // Re-enabling this component on an enemy whose isDead is set fires already_dead.
        if(baseEnemy.isDead)
        {
            SetTrigger(TRIGGER_ALREADY_DEAD);
        }
    }

    private void SetTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }

    public void PlayIdle()
    {
        animator.SetBool(BOOLEAN_IDLE, true);
    }

    private void Handle_WokeUpTriggered()
    {
        events.NotifyAboutWakeUp();
    }

    public void PlaySleep()
    {
        animator.SetBool(BOOLEAN_IDLE, false);
    }

    public void PlayShot()
    {
        SetTrigger(TRIGGER_SHOT);
    }

    private void Handle_ShootTriggered()
    {
        events.NotifyAboutShooted();
    }

    public void PlayDeath()
    {
        // Clears idle and any pending shot or already_dead trigger, so a queued shot is not
        // carried into the death state.
        ResetAllTriggers();

        SetTrigger(TRIGGER_DEATH);

        MakeDeathFX();
    }

    private void MakeDeathFX()
    {
        ParticleSystem instance = Instantiate(fxDeathPref);
        instance.transform.position = transform.position;
    }

    public void Rebirth()
    {
        ResetAllTriggers();

        animator.SetBool(BOOLEAN_IDLE, true);
    }

    /// <summary>
    /// Clears idle plus the shot and already_dead triggers; PlayDeath and Rebirth both start from
    /// this state.
    /// </summary>
    private void ResetAllTriggers()
    {
        animator.SetBool(BOOLEAN_IDLE, false);
        animator.ResetTrigger(TRIGGER_SHOT);
        animator.ResetTrigger(TRIGGER_ALREADY_DEAD);
    }

    public TurretAnimatorEvents GetEventHandler()
    {
        // Repeated calls return the same instance.
        TryToCreateEventsHandler();

        return events;
    }
}
