using UnityEngine;

public class AngryBrainAnimControl : MobAnimControl
{
    public Enemy baseEnemy;

    /// <summary>
    /// Основная анимация.
    /// </summary>
    public Animator mainAnim;

    /// <summary>
    /// Анимация при смерти.
    /// </summary>
    public Animator deathAnim;

    //UNITY METHODS:    

    public override void Awake()
    {
        base.Awake();
        // The death model starts hidden; PlayDeathProceed shows it once the death animation ends.
        deathAnim.gameObject.SetActive(false);
    }

    //BASE METHODS:

    /// <summary>
    /// Проигрывает смерть.
    /// </summary>
    public override void PlayDeath()
    {
        mainAnim.SetTrigger("death");
    }

    /// <summary>
    /// Проигрывает смерть прогрессом.
    /// </summary>
    public void PlayDeathProceed()
    {
        deathAnim.gameObject.SetActive(true);
        // With already_dead false, the death animator plays its full sequence.
        deathAnim.SetBool("already_dead", false);
        mainAnim.gameObject.SetActive(false);
    }

    /// <summary>
    /// Проигрывает ходьбу.
    /// </summary>
    public override void PlayWalk()
    {
        mainAnim.SetBool("walk", true);
    }

    /// <summary>
    /// Проигрывает атаку.
    /// </summary>
    public override void PlayAttack()
    {
        mainAnim.SetTrigger("attack");
    }

    public override void PlayRebirth()
    {
        deathAnim.gameObject.SetActive(false);
        mainAnim.gameObject.SetActive(true);
    }

    /// <summary>
    /// Прогрывает проигрывает анимацию получения урона.
    /// </summary>
    public override void PlayHit()
    {
        mainAnim.SetTrigger("hit");      
    }

    //REST METHODS:

    private void OnEnable()
    {
        if (baseEnemy.isDead)
        {
            mainAnim.gameObject.SetActive(false);
            deathAnim.gameObject.SetActive(true);
            // An enemy re-enabled while dead jumps straight to the dead pose instead of replaying
            // death.
            deathAnim.SetBool("already_dead", true);
        }
        else
        {
            mainAnim.gameObject.SetActive(true);
            deathAnim.gameObject.SetActive(false);
            deathAnim.SetBool("already_dead", false);
        }
    }
}
