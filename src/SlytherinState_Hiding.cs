/*
 * Plays the disappear animation and, when triggered, moves the Slytherin to its
 * walking-underground state.
 */
using UnityEngine;

public class SlytherinState_Hiding : SlytherinState {
    public override void PlayState() {
        animController.Disappear();
    }

    protected override void StopState() {
    }

    public override void AnimTriggered() {
        slytherin.SetWalkingUndergroundState();
    }
}
