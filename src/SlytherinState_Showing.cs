/*
 * Plays the appear animation and, when triggered, moves the Slytherin to shooting, after which
 * ShootingIsOver leads to resting.
 */
using UnityEngine;

public class SlytherinState_Showing : SlytherinState {
    public override void PlayState() {
        animController.Appear();
    }

    protected override void StopState() {
    }

    public override void AnimTriggered() {
        slytherin.SetShootingState();
    }
}
