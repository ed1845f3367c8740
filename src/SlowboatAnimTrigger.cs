/*
 * Relays ResetAttacking and Shot from its own GameObject to the linked Slowboat's ResetAttack and
 * Shot.
 */
using UnityEngine;

public class SlowboatAnimTrigger : MonoBehaviour
{
    public Slowboat slowboat;

    public void ResetAttacking()
    {
        slowboat.ResetAttack();
    }

    public void Shot()
    {
        slowboat.Shot();
    }
}
