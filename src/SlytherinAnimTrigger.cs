/*
 * Relays callbacks from its own GameObject to the linked Slytherin. Shot and appear callbacks go
 * to the current state, and the collider calls go to SetActiveColliders.
 */
using UnityEngine;

public class SlytherinAnimTrigger : MonoBehaviour
{
    public Slytherin baseEnemy;

    public void ShotTrigger()
    {
        baseEnemy.StateTriggered();
    }

    public void Disappeared()
    {
        // Switches to walking underground before triggering, so the trigger reaches that new state
        // rather than the hiding state.
        baseEnemy.SetWalkingUndergroundState();
        baseEnemy.StateTriggered();
    }

    public void Appeared()
    {
        baseEnemy.StateTriggered();
    }

    public void ActivateTriggers()
    {
        baseEnemy.SetActiveColliders(true);
    }

    public void DeactivateTriggers()
    {
        baseEnemy.SetActiveColliders(false);
    }
}
