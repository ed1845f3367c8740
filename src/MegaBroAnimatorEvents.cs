/*
 * Static hub of parameterless events that MegaBroAnimator raises at animation moments; MegaBro and
 * the state controllers subscribe to them. Because the events are static, handlers outlive their
 * objects unless removed, which is why subscribers unsubscribe in OnDestroy or StopState. Each
 * Notify method checks for null, so raising an event with no subscribers does nothing. Multicast
 * handlers run in subscription order.
 */
using UnityEngine;

public class MegaBroAnimatorEvents
{

    public static event ShootTriggered OnShootTriggered;
    public static event DisappearanceTriggered OnDisappearedTriggered;
    public static event NeedTurnOffColliders OnNeedTurnOffColliders;
    public static event NeedTurnOnColliders OnNeedTurnOnColliders;
    public static event AppearanceTriggered OnAppearedTriggered;
    public static event DeathTriggered OnDeathTriggered;
    /// <summary>
    /// Raised by the hit_ultimate animation event. MegaBro uses it to pick and skin the next state.
    /// </summary>
    public static event HitUltimateTriggered OnHitUltimateTriggered;
    public static event CastTriggered OnCastTriggered;
    public static event SwitchStateFXTriggered OnSwitchStateFXTriggered;

    public delegate void ShootTriggered();
    public delegate void DisappearanceTriggered();
    public delegate void NeedTurnOffColliders();
    public delegate void NeedTurnOnColliders();
    public delegate void AppearanceTriggered();
    public delegate void DeathTriggered();
    public delegate void HitUltimateTriggered();
    public delegate void CastTriggered();
    public delegate void SwitchStateFXTriggered();

    public static void NotifyAboutShootTriggered()
    {
        // The null check is needed because invoking an event with no handlers throws
        // NullReferenceException.
        if(OnShootTriggered != null) OnShootTriggered();
    }

    public static void NotifyAboutDisappearanceTriggered()
    {
        if(OnDisappearedTriggered != null) OnDisappearedTriggered();
    }

    public static void NotifyAboutAppearanceTriggered()
    {
        if(OnAppearedTriggered != null) OnAppearedTriggered();
    }

    public static void NotifyAboutDeathTriggered()
    {
        if(OnDeathTriggered != null) OnDeathTriggered();
    }

    public static void NotifyAboutHitUltimateTriggered()
    {
        if(OnHitUltimateTriggered != null) OnHitUltimateTriggered();
    }

    public static void NotifyAboutTurnOnColliders()
    {
        if(OnNeedTurnOnColliders != null) OnNeedTurnOnColliders();
    }

    public static void NotifyAboutTurnOffColliders()
    {
        if(OnNeedTurnOffColliders != null) OnNeedTurnOffColliders();
    }

    public static void NotifyAboutCastTriggered()
    {
        if(OnCastTriggered != null) OnCastTriggered();
    }

    public static void NotifyAboutSwitchStateFXTriggered()
    {
        if(OnSwitchStateFXTriggered != null) OnSwitchStateFXTriggered();
    }
}
