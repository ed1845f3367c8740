/*
 * Drives the Slytherin's single animator through bools and triggers, and toggles the underground
 * effect object. walk and is_alive are bools; appearing, disappearing, attacking, hits, death and
 * rebirth are triggers. Hit and Disappear turn the underground effect on, and Appear turns it off.
 * OnEnable syncs already_dead with baseEnemy.isDead.
 */
using UnityEngine;

public class SlytherinAnimController : MobAnimControl {
    public Animator anim;
    public Enemy baseEnemy;

    public GameObject deathSkin;

    public GameObject mainSkin;

    public GameObject undrgrndFX;

    private const string IS_ALIVE_BOOLEAN = "is_alive";

    public override void Awake() {
        base.Awake();
        // Starts with already_dead false; OnEnable sets it again from baseEnemy.isDead.
        anim.SetBool("already_dead", false);
    }

    public void Stop() {
        anim.SetBool("walk", false);
    }

    public void Walk() {
        anim.SetBool("walk", true);
    }

    public void Hit() {
        anim.SetTrigger("hit");
        undrgrndFX.SetActive(true);
    }

    public void Death() {
        anim.SetBool(IS_ALIVE_BOOLEAN, false);
        // Clears pending appear, disappear and hit triggers so none of them fires after the death
        // trigger.
        anim.ResetTrigger("appear");
        anim.ResetTrigger("disappear");
        anim.ResetTrigger("hit");
        anim.SetTrigger("death");
    }

    public void Attack() {
        anim.SetTrigger("attack");
    }

    public void Rebirth() {
        anim.SetTrigger("rebirth");
        // Clears already_dead and sets is_alive back to true, undoing Death and a dead OnEnable.
        anim.SetBool("already_dead", false);
        anim.SetBool(IS_ALIVE_BOOLEAN, true);
    }

    public void Appear() {
        // Appearing also stops the walk bool.
        anim.SetBool("walk", false);
        anim.SetTrigger("appear");
        undrgrndFX.SetActive(false);
    }

    public void Disappear() {
        anim.SetTrigger("disappear");
        undrgrndFX.SetActive(true);
    }

    private void OnEnable() {
        if (baseEnemy.isDead) {
            anim.SetBool("already_dead", true);
        } else {
            anim.SetBool("already_dead", false);
        }
    }

    // сброс всех триггеров на случай если перед смертью была проиграна анимация хита
    // и была активирова т.н. хит подземка и уже триггер на ходьбу подземку не отработает
    public void ResetAllTriggers() {
        anim.ResetTrigger("attack");
        anim.ResetTrigger("hit");
        anim.ResetTrigger("appear");
        anim.ResetTrigger("disappear");
        anim.ResetTrigger("death");
        anim.ResetTrigger("rebirth");
    }
}
