/*
 * Stands still with colliders enabled for restTime seconds, then switches the Slytherin to
 * walking.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlytherinState_Resting : SlytherinState {
    public float restTime = 1.0f;

    public override void PlayState() {
        StartRest();
    }

    protected override void StopState() {
        // Stops the rest wait, so leaving this state early cancels the pending switch to walking.
        StopAllCoroutines();
    }

    private void StartRest() {
        animController.Stop();
        slytherin.SetActiveColliders(true);
        StartCoroutine("RestAsync");
    }

    private IEnumerator RestAsync() {
        yield return new WaitForSeconds(restTime);
        slytherin.SetWalkingState();
    }
}
