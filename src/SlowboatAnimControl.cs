/*
 * Shows a slowboat's living and dead looks with two animators and toggles which GameObject is
 * active. Walking is a bool on the main animator, while attacks and hits are triggers. OnEnable
 * restores the look that matches baseEnemy.isDead, and GetDeathTime gives the length of the death
 * clip.
 */
using UnityEngine;

public class SlowboatAnimControl : MobAnimControl {
    public Enemy baseEnemy;

    [Space(6)]
    public Animator mainAnim;

    public Animator deathAnim;
    public AnimationClip deathClip;

    public override void Awake() {
        base.Awake();
        deathAnim.gameObject.SetActive(false);
    }

    public override void PlayIdle() {
        mainAnim.SetBool("walk", false);
    }

    public override void PlayWalk() {
        mainAnim.SetBool("walk", true);
    }

    public override void PlayAttack() {
        mainAnim.SetTrigger("attack");
    }

    public override void PlayDeath() {
        // PlayDeath leaves already_dead as it was, while OnEnable sets it in both cases.
        mainAnim.gameObject.SetActive(false);
        deathAnim.gameObject.SetActive(true);
    }

    public float GetDeathTime() {
        return deathClip.length;
    }

    public override void PlayRebirth() {
        mainAnim.gameObject.SetActive(true);
        deathAnim.gameObject.SetActive(false);
    }

    public override void PlayHit() {
        mainAnim.SetTrigger("hit");
    }

    private void OnEnable() {
        if (baseEnemy.isDead) {
            mainAnim.gameObject.SetActive(false);
            deathAnim.gameObject.SetActive(true);
            deathAnim.SetBool("already_dead", true);
        } else {
            mainAnim.gameObject.SetActive(true);
            deathAnim.gameObject.SetActive(false);
            deathAnim.SetBool("already_dead", false);
        }
    }
}
