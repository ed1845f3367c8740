/*
 * Wraps the boss's Unity Animator. Public Play methods set triggers or the speed integer. The
 * private On* methods relay animation moments to the static MegaBroAnimatorEvents, so state
 * controllers can react without holding this component. It also fades the model out on death by
 * tinting per-renderer materials, and it enlarges the model and the boss's capsule colliders for
 * the Explosive skin. Trigger names must match the parameters of the Animator controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MegaBroAnimator : MonoBehaviour
{
    public float deathVanishDuration;
    public Transform model;

    List<Material> megabroMaterials;
    
    Animator animator;

    //Animator params:
    const string TRIGGER_HIT = "hit";
    const string TRIGGER_HIT_ULTIMATE = "hit_ultimate";
    /// <summary>
    /// Integer parameter: 0 for idle, 1 for moving.
    /// </summary>
    const string INT_SPEED = "speed";

    const string TRIGGER_SHOOT = "shoot";
    const string TRIGGER_DISAPPEARANCE = "disappearance";
    const string TRIGGER_APPEARANCE = "appearance";
    const string TRIGGER_DEATH = "death";
    const string TRIGGER_CAST = "cast";

    void Awake()
    {
        Initialize();
    }

    void Initialize()
    {
        animator = GetComponent<Animator>();
        megabroMaterials = new List<Material>();
    }

    public void PlayIdle()
    {
        SetSpeed(0);
    }

    void SetSpeed(int value)
    {
        animator.SetInteger(INT_SPEED, value);
    }

    public void PlayMove()
    {
        SetSpeed(1);
    }

    public void PlayShot()
    {
        SetTrigger(TRIGGER_SHOOT);
    }

    void SetTrigger(string triggerName)
    {
        animator.SetTrigger(triggerName);
    }

    /// <summary>
    /// Each On* method takes no parameters and only raises the matching static event. A listener
    /// not subscribed at that moment misses it.
    /// </summary>
    void OnShootTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutShootTriggered();
    }

    public void PlayDisappearance()
    {
        SetTrigger(TRIGGER_DISAPPEARANCE);
    }

    void OnDisappearanceTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutDisappearanceTriggered();
    }

    void OnNeedToTurnOffColliders()
    {
        MegaBroAnimatorEvents.NotifyAboutTurnOffColliders();
    }

    void OnNeedToTurnOnColliders()
    {
        MegaBroAnimatorEvents.NotifyAboutTurnOnColliders();
    }

    public void PlayAppearance()
    {
        SetTrigger(TRIGGER_APPEARANCE);
    }

    void OnAppearanceTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutAppearanceTriggered();
    }

    public void PlayDeath()
    {
        SetTrigger(TRIGGER_DEATH);
    }

    void OnDeathTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutDeathTriggered();
    }

    public void PlayHit()
    {
        SetTrigger(TRIGGER_HIT);
    }

    public void PlayHitUltimate()
    {
        SetTrigger(TRIGGER_HIT_ULTIMATE);
    }

    void OnMakeSwitchStateFXTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutSwitchStateFXTriggered();
    }

    void OnHitUltimateTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutHitUltimateTriggered();
    }

    public void PlayCast()
    {
        SetTrigger(TRIGGER_CAST);
    }

    void OnCastTriggered()
    {
        MegaBroAnimatorEvents.NotifyAboutCastTriggered();
    }

    public void ResetAllTriggers()
    {
        // Speed goes back to 0 as well, so a reset also leaves the boss idling.
        SetSpeed(0);

        animator.ResetTrigger(TRIGGER_HIT);
        animator.ResetTrigger(TRIGGER_HIT_ULTIMATE);

        animator.ResetTrigger(TRIGGER_SHOOT);
        animator.ResetTrigger(TRIGGER_DISAPPEARANCE);
        animator.ResetTrigger(TRIGGER_APPEARANCE);
        animator.ResetTrigger(TRIGGER_DEATH);
        animator.ResetTrigger(TRIGGER_CAST);
    }

    void OnDeathTriggeredVanish()
    {
        StartCoroutine(DeathVanish());
    }

    /// <summary>
    /// Fades from white to transparent over deathVanishDuration seconds. With 2 s at 60 fps, each
    /// frame adds about 0.0083, so the fade takes about 120 frames. Lerp uses the timer before the
    /// step, so the last loop frame is still below full transparency; the call after the loop sets
    /// it fully.
    /// </summary>
    IEnumerator DeathVanish()
    {
        InitializeMaterials();

        Color transparent = new Color(1, 1, 1, 0);
        Color defColor = Color.white;

        float timer = 0;
        while (timer < 1)
        {
            float step = Time.deltaTime / deathVanishDuration;
            Color lerpColor = Color.Lerp(defColor, transparent, timer);

            timer += step;
            SetMegaBroColor(lerpColor);

            yield return null;
        }

        SetMegaBroColor(transparent);
    }

    /// <summary>
    /// Renderer.material hands back a per-renderer instance, so the fade tints only this boss. The
    /// list is appended to on every call.
    /// </summary>
    void InitializeMaterials()
    {
        MeshRenderer[] meshes = GetComponentsInChildren<MeshRenderer>();
        foreach(MeshRenderer rend in meshes){
            megabroMaterials.Add(rend.material);
        }

        SkinnedMeshRenderer[] skinnedMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
        foreach(SkinnedMeshRenderer rend in skinnedMeshes){
            megabroMaterials.Add(rend.material);
        }
        // Green lasts only until the first fade frame overwrites it.
        SetMegaBroColor(Color.green);
    }

    void SetMegaBroColor(Color color)
    {
        foreach(Material mat in megabroMaterials){
            mat.SetColor("_Color", color);
        }
    }

    void OnDestroy()
    {
        // Restores every collected material to white when this object goes away.
        SetMegaBroColor(Color.white);
    }

    /// <summary>
    /// Scales the model uniformly from its current x scale and widens both boss colliders by the
    /// same 1.1. For example, scale 1 and radius 0.5 become 1.1 and 0.55, and repeated calls
    /// compound. Both colliders must be CapsuleColliders or the casts throw.
    /// </summary>
    public void IncreaseModelDelay()
    {
        float multiplier = 1.1f;
        float modelScaleX = model.transform.localScale.x;
        modelScaleX *= multiplier;
        Vector3 modelScale = new Vector3(modelScaleX, modelScaleX, modelScaleX);
        model.transform.localScale = modelScale;

        CapsuleCollider hitCollider = (CapsuleCollider) MegaBro.instance.GetHitBoxCollider();
        CapsuleCollider solidCollider = (CapsuleCollider) MegaBro.instance.GetSolidCollider();

        IncreaseCollider(hitCollider, multiplier);
        IncreaseCollider(solidCollider, multiplier);
    }

    void IncreaseCollider(CapsuleCollider collider, float mul)
    {
        float newRadius = collider.radius;
        newRadius *= mul;
        collider.radius = newRadius;
    }
}
