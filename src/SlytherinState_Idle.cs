/*
 * Does nothing; the Slytherin stays here until the delayed walking start that SetTarget schedules.
 */
using UnityEngine;

[System.Serializable]
public class SlytherinState_Idle : SlytherinState {
    public override void PlayState() {
    }

    protected override void StopState() {
    }
}
