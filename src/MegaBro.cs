/*
 * Runs the boss as one scene-wide instance. It holds the life total, routes damage, and chooses
 * which MegaBroController is active. Damage lowers lives. Past a per-state threshold, it stops the
 * current state and triggers the hit_ultimate animation. That animation's event then calls
 * IdentifyNextState and SwitchSkin, in that order, so the new state's skin is chosen before it is
 * applied. Only one controller runs at a time, because SetState stops all of them first. The heal
 * state reports back through Heal and SetStateAfterHeal.
 */
using UnityEngine;

public class MegaBro : Enemy
{

    /// <summary>
    /// Set in Awake to the latest MegaBro. Controllers read the animator, sounds, wall mask, skin
    /// controller and colliders through it.
    /// </summary>
    public static MegaBro instance = null;
    public static bool isInitialized {  get { return instance != null; } }

    [Header("MegaBro properties:")]
    [Space(10)]
    public int level;
    [SerializeField] LayerMask wallMask;
    [SerializeField] MegaBroAnimator animator;
    [SerializeField] MegaBroSkinController skinController;
    [SerializeField] MegaBroController[] controllers;

    bool wasHealed;

    MegaBroSounds sounds;

    MegaBroController currentState;
    MegaBroStateType currentStateType;
    MegaBroStateType nextStateType;

    public float lifesNormalized { get { return GetLifesNormalized(); } }
    /// <summary>
    /// Fraction of lives left: 15 of 30 gives 0.5. With lifes at 0 the float division gives
    /// infinity or NaN instead of throwing.
    /// </summary>
    float GetLifesNormalized()
    {
        return (float)curLifes / lifes;
    }

    void Awake()
    {
        CreateSingleton();
        // Init stops every controller, so none runs until Start requests the Base state.
        Init();
        IdentifyLevel();
        SignOnHitUltimateEvent();
    }

    void CreateSingleton()
    {
        instance = this;
    }

    void Init()
    {
        curLifes = lifes;
        sounds = GetComponentInChildren<MegaBroSounds>();
        TurnOffAllState();
    }

    void TurnOffAllState()
    {
        foreach (MegaBroController cnt in controllers){
            cnt.StopState();
        }
    }

    /// <summary>
    /// Maps the game level onto 0..4. For example, 7 % 6 = 1 gives 0; 6 % 6 = 0 is raised to 1 and
    /// gives 0; 5 gives 4. Without LevelConfigMan the inspector value stays.
    /// </summary>
    void IdentifyLevel()
    {
        if(LevelConfigMan.isInitialized){
            int lvl = LevelConfigMan.instance.getLevel();
            lvl = lvl % 6;
            if(lvl == 0 ) lvl++; // for game reset
            this.level = lvl - 1;
        }
    }

    void SignOnHitUltimateEvent()
    {
        // Subscription order matters: IdentifyNextState calls SetState, which sets the skin,
        // before SwitchSkin applies it.
        MegaBroAnimatorEvents.OnHitUltimateTriggered += IdentifyNextState;
        MegaBroAnimatorEvents.OnHitUltimateTriggered += SwitchSkin;
    }

    void IdentifyNextState()
    {
        MegaBroStateLevelProperties levelProperties = MegaBroStateLevelProperties.CreateProperties(level);
        nextStateType = levelProperties.GetNextStateType(curLifes, currentStateType, wasHealed);

        Debug.Log("Next state is: " + nextStateType);

        // Set before switching, so the Base and Invisible thresholds in NeedToSwitchFromBaseState
        // stop firing for the rest of the fight.
        if (nextStateType == MegaBroStateType.Heal) wasHealed = true;
        SetState(nextStateType);
    }

    public void SetState(MegaBroStateType newState)
    {
        // A request for the state already running does nothing, so the running controller is not
        // restarted.
        if(currentStateType != newState){
            // Clears queued triggers and speed, so a trigger set by the old state cannot fire in
            // the new one.
            animator.ResetAllTriggers();
            TurnOffAllState();
            currentStateType = newState;
            currentState = GetControllerOfType(newState);
            currentState.PlayState();
            SetupSkin();
        }
    }

    /// <summary>
    /// Returns the first controller whose stateType matches. If none matches, it logs an error and
    /// returns null.
    /// </summary>
    MegaBroController GetControllerOfType(MegaBroStateType _stateType)
    {
        foreach (MegaBroController cnt in controllers){
            if (cnt.stateType.Equals(_stateType)){
                return cnt;
            }
        }

        Debug.LogError("Can not find controller of type: " + _stateType);
        return null;
    }

    void SetupSkin()
    {
        skinController.SetSkin(currentState.skinType);
        // Each entry into an Explosive-skinned state scales the model and capsule colliders by
        // another 1.1.
        if(currentState.skinType == MegaBroSkin.Explosive) animator.IncreaseModelDelay();
    }

    void SwitchSkin()
    {
        skinController.ApplySkin();
    }

    void Start()
    {
        SetState(MegaBroStateType.Base);
    }

    void OnDestroy()
    {
        // The events are static and would keep calling this destroyed boss, so the handlers are
        // removed here.
        UnsignOnHitUltimateEvent();
    }

    void UnsignOnHitUltimateEvent()
    {
        MegaBroAnimatorEvents.OnHitUltimateTriggered -= IdentifyNextState;
        MegaBroAnimatorEvents.OnHitUltimateTriggered -= SwitchSkin;
    }

    public override void Hit(int damage, BulletType type)
    {
        base.Hit(damage, type);
        // Damage that would leave zero or fewer lives kills. With 10 lives, 10 damage calls Death,
        // while 9 damage leaves 1.
        if(curLifes > damage){
            GetDamage(damage);
        }else{
            Death();
        }
    }

    void GetDamage(int damage)
    {
        curLifes -= damage;
        animator.PlayHit();
        TryToSwitchState();
    }

    void TryToSwitchState()
    {
        // Stopping the state and idling holds the boss still while hit_ultimate plays. The state
        // change itself waits for that animation's event.
        if(NeedToSwitchFromBaseState()){
            currentState.StopState();
            animator.PlayIdle();
            animator.PlayHitUltimate();
        }
    }

    bool NeedToSwitchFromBaseState()
    {
        switch (currentState.stateType)
        {
            // Thresholds depend on the state. At level 1, a Base boss cut to 20 or fewer lives
            // switches, but never after a heal. Shaman ignores wasHealed, and other states never
            // switch here.
            case MegaBroStateType.Base: return curLifes <= 20 && !wasHealed && level > 0;
            case MegaBroStateType.Invisible: return curLifes <= 10 && !wasHealed && level > 1;
            case MegaBroStateType.Shaman: return curLifes <= 8 && level > 3;
        }

        return false;
    }

    public override void Death()
    {
        base.Death();
        // Triggers are reset before the death trigger, so no queued hit or cast transition
        // competes with it.
        TurnOffAllState();
        SetActiveColliders(false);
        animator.ResetAllTriggers();
        animator.PlayDeath();
    }

    public override void SetTarget(Transform _target)
    {
        base.SetTarget(_target);

        foreach(MegaBroController cont in controllers){
            cont.SetTarget(_target);
        }

        // Shown here, so the bar appears once the boss receives a target.
        BossLifesBar.instance.SetActive(true);
        BossLifesBar.instance.SetBoss(this);
    }

    public void Heal(int health)
    {
        curLifes += health;
        // Clamped to the maximum: 28 of 30 healed by 5 ends at 30.
        curLifes = Mathf.Min(curLifes, lifes);
    }

    public override void Rebirth()
    {

    }

    public MegaBroAnimator GetAnimator()
    {
        return animator;
    }

    public MegaBroSounds GetSounds()
    {
        return sounds;
    }

    public void SetStateAfterHeal()
    {
        // Levels 3 and 4 always go to Shaman. Lower levels draw Base or Invisible with equal odds,
        // since the integer Random.Range excludes its upper bound.
        if (level > 2){
            SetState(MegaBroStateType.Shaman);
        }else{
            SetRandomStateAfterHeal();
        }

        // Applied directly because this path skips the hit_ultimate event that normally calls
        // SwitchSkin.
        skinController.ApplySkin();
    }

    void SetRandomStateAfterHeal()
    {
        MegaBroStateType[] sts = { MegaBroStateType.Base, MegaBroStateType.Invisible };
        int randIndex = Random.Range(0, sts.Length);
        SetState(sts[randIndex]);
    }

    public LayerMask GetWallMask()
    {
        return wallMask;
    }

    public MegaBroSkinController GetSkinController()
    {
        return skinController;
    }
}
