/*
 * Shows a slug's living and dead looks with two animators and switches which one's GameObject is
 * active. Walking is a bool on the main animator, while casting and hits are triggers; death and
 * rebirth swap the two objects. OnEnable restores the look that matches baseEnemy.isDead.
 */
using UnityEngine;

public class SadSlugAnimControl : MobAnimControl {
    public Enemy baseEnemy;

    [Space(6)]
    public Animator mainAnim;

    public Animator deathAnim;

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
        mainAnim.SetTrigger("cast");
    }

    public override void PlayDeath() {
        deathAnim.gameObject.SetActive(true);
        // A fresh death sets already_dead to false, while OnEnable on an already dead enemy sets
        // it to true.
        deathAnim.SetBool("already_dead", false);
        mainAnim.gameObject.SetActive(false);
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
