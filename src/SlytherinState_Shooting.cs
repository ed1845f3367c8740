/*
 * Fires one shot at the target, then hands control back to the Slytherin. If the Slytherin is
 * alive, has a target with no wall in the way, and SaveMeSystem is inactive, it starts the attack
 * animation and fires when AnimTriggered arrives. Otherwise it skips straight to the wait. Either
 * way it waits idleBeforeAndAfterShooting seconds, then calls ShootingIsOver, which picks the next
 * state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlytherinState_Shooting : SlytherinState {

    public AudioClip shotSFX;

    public float idleBeforeAndAfterShooting = 0.5f;

    private EnemySFX sfx;

    protected override void Initialize() {
        // Looked up at every Setup from the Slytherin's children.
        sfx = slytherin.GetComponentInChildren<EnemySFX>();
    }

    public override void PlayState() {
        animController.Stop();
        Shot();
    }

    protected override void StopState() {
        StopAllCoroutines();
    }

    private void Shot() {
        if (slytherin.isAlive && target != null) {
            Vector3 direction = slytherin.GetDirectionMuzzleNormalized();
            // Faces the target even when the shot is then skipped.
            Rotate(direction);

            if (CanShoot(direction)) {
                animController.Attack();
            } else {
                ActionsAfterShot();
            }
        } else {
            ActionsAfterShot();
        }
    }

    private void ActionsAfterShot() {
        StartCoroutine("ShootRightNowContinue");
    }

    private bool CanShoot(Vector3 direction) {
        return NotWallThere(direction) && !SaveMeSystem.isActive;
    }

    private IEnumerator ShootRightNowContinue() {
        yield return new WaitForSeconds(idleBeforeAndAfterShooting);
        // A Slytherin killed during the wait does not move on to another state.
        if (slytherin.isDead)
        {
            yield break;
        }
        slytherin.ShootingIsOver();
    }

    public override void AnimTriggered() {
        ShotRightNow();
    }

    private void ShotRightNow() {
        if (target != null) {
            EnemyBullet bullet = Instantiate(slytherin.bulletPref);
            // Aims again at the moment of the trigger.
            Vector3 direction = slytherin.GetDirectionMuzzleNormalized();
            bullet.Shot(direction, slytherin.muzzle.position);

            sfx.PlaySFX(shotSFX);
        }

        ActionsAfterShot();
    }
}
