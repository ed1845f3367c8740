/*
 * Heal behaviour of the boss. With colliders off, it rests, plays the cast animation, and waits
 * for the cast event to place totems. It then heals MegaBro every healPeriod while a totem lives
 * and the cap is not reached. When healing ends, it removes the totems and asks MegaBro for the
 * next state. That switch stops this controller, which turns colliders back on and stops its
 * coroutines. StateLiveAsync stays in its cast wait until the cast event arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MegaBroHealStateController : MegaBroController
{
    public MegaBroHealStateProperties props;

    [Space(6)]
    public GameObject totemAppearanceFX;
    public GameObject healingFX;

    MegaBroHealStateInfo stateInfo;
    MegaBroAnimator animator;
    MegaBroSkinController skinController;
    MegaBroTotem[] totems;

    bool isInitialized;

    public override void PlayState()
    {
        base.PlayState();
        Init();
        // Colliders stay off for the whole state and come back only in StopState.
        DeactivateColliders();
        StartLive();
    }

    void Init()
    {
        if (!isInitialized){
            animator = MegaBro.instance.GetAnimator();
            source = MegaBro.instance.GetSounds();
            wallMask = MegaBro.instance.GetWallMask();
            skinController = MegaBro.instance.GetSkinController();
            isInitialized = true;
        }
    }

    void DeactivateColliders()
    {
        MegaBro.instance.SetActiveColliders(false);
    }

    void StartLive()
    {
        StartCoroutine("StateLiveAsync");
    }

    IEnumerator StateLiveAsync()
    {
        yield return new WaitForSeconds(props.restDuration);

        Cast();

        // Cleared by CastImmediately when the animation raises the cast event.
        while(stateInfo.isCastingSpell){
            yield return null;
        }

        StartHeal();

        // The check runs before each wait, so one more heal lands after the period even if the
        // last totem died during it.
        while (CanHeal()){
            yield return new WaitForSeconds(props.healPeriod);
            Heal();
        }

        skinController.MakeFX();
        // A 0.7 s pause after the skin FX before the state hands over.
        yield return new WaitForSeconds(0.7f);

        HealIsOver();
    }

    void Cast()
    {
        // The flag is set before subscribing and playing, so the wait loop in StateLiveAsync sees
        // casting from its first frame.
        stateInfo.CastStart();

        SignOnCastTriggeredEvent();
        animator.PlayCast();
    }

    void SignOnCastTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnCastTriggered += CastImmediately;
    }

    void CastImmediately()
    {
        stateInfo.CastOver();

        // Unsubscribed at once, so a second cast event cannot spawn another set of totems.
        UnsignOnCastTriggeredEvent();
        CreateTotemsAndStartHeal();
    }

    void UnsignOnCastTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnCastTriggered -= CastImmediately;
    }

    void CreateTotemsAndStartHeal()
    {
        totems = CreateTotems();
        PlaceTotems(totems);
    }

    MegaBroTotem[] CreateTotems()
    {
        List<MegaBroTotem> totems = new List<MegaBroTotem>();

        // Totems are created inactive; only those placed in PlaceTotems get Cast.
        for (int i = 0; i < props.countOfTotems; i++){
            MegaBroTotem totem = Instantiate(props.totemPref);
            totem.gameObject.SetActive(false);

            totems.Add(totem);
        }

        return totems.ToArray();
    }

    void PlaceTotems(MegaBroTotem[] totems)
    {
        Vector3[] availableDirections = Directions.GetAvailableDirections(
                                                            Directions.SevenDirections,
                                                            transform.position,
                                                            props.maxDistance,
                                                            wallMask);

        List<Vector3> dirs = new List<Vector3>();
        dirs.AddRange(availableDirections);

        // One radius, drawn once, is used for every totem, so they all sit on a single circle
        // around the boss.
        float radius = UnityEngine.Random.Range(props.minDistance, props.maxDistance);
        foreach (MegaBroTotem totem in totems){

            // Each totem takes a different free direction. With 3 totems and 2 free directions,
            // the third is never cast and stays inactive.
            if(dirs.Count > 0){
                int randIndex = UnityEngine.Random.Range(0, dirs.Count);
                Vector3 dir = dirs[randIndex];
                dirs.RemoveAt(randIndex);

                Vector3 position = transform.position + dir.normalized * radius;
                totem.Cast(position);

                MakeFX(position);
            }
        }
    }

    void MakeFX(Vector3 position)
    {
        var fx = Instantiate(totemAppearanceFX);
        fx.transform.position = position;
    }

    void StartHeal()
    {
        ActivateHealingFX();
        stateInfo.HealingStart();
    }

    void ActivateHealingFX()
    {
        healingFX.SetActive(true);
    }

    bool CanHeal()
    {
        bool noTotems = true;

        foreach (MegaBroTotem totem in totems){
            if(totem.isAlive){
                noTotems = false;
                break;
            }
        }

        // True only with at least one living totem, healing started, and healedLifes under
        // maxHealLifes. An empty totem array means no healing.
        return (!noTotems) && stateInfo.isHealing && !stateInfo.IsHealingOver(props.maxHealLifes);
    }

    void Heal()
    {
        MegaBro.instance.Heal(props.healLifes);
        // Counts the amount requested, not the amount gained after clamping. With healLifes 2 and
        // maxHealLifes 10, there are at most 5 heals.
        stateInfo.IncreaseHealedLifes(props.healLifes);
        source.PlayHealing();
    }

    void HealIsOver()
    {
        DeactivateHealingFX();
        DestroyTotems();
        // SwitchState leads through SetState to this controller's StopState, which resets
        // stateInfo, re-enables colliders and stops coroutines. HealingOver then runs after that
        // reset.
        SwitchState();
        stateInfo.HealingOver();
    }

    void DeactivateHealingFX()
    {
        healingFX.SetActive(false);
    }

    void DestroyTotems()
    {
        foreach (MegaBroTotem totem in totems){
            Destroy(totem.gameObject);
        }
    }

    void SwitchState()
    {
        MegaBro.instance.SetStateAfterHeal();
    }

    public override void StopState()
    {
        base.StopState();
        // Clearing the counters here lets the next heal state start from zero.
        stateInfo.ResetInfo();
        ActivateColliders();
        // Stops StateLiveAsync too, and drops the cast event handler if the state ends mid-cast.
        StopAllCoroutines();
        UnsignOnCastTriggeredEvent();
    }

    void ActivateColliders()
    {
        MegaBro.instance.SetActiveColliders(true);
    }
}
