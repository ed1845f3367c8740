/*
 * Switches the Sweety's visuals between a living animator and a death animator with particles, and
 * drives walk, attack and hit parameters on the living one. OnEnable restores the view that
 * matches baseEnemy.isDead, so a re-enabled object shows the right body.
 */
using UnityEngine;

public class SweetyAnimControl : MobAnimControl
{
	public Enemy baseEnemy;

	public GameObject deathParticles;
	[Space(6)]
	public Animator mainAnim;
	public Animator deathAnim;

	public override void Awake()
	{
		base.Awake();
		deathAnim.gameObject.SetActive(false);
		deathParticles.SetActive(false);
	}

	public override void PlayIdle()
	{
		mainAnim.SetBool("walk", false);
	}

	public override void PlayWalk()
	{
		mainAnim.SetBool("walk", true);
	}

	public override void PlayAttack()
	{
		mainAnim.SetTrigger("attack");
	}

	public override void PlayDeath()
	{
		mainAnim.gameObject.SetActive(false);
		deathAnim.gameObject.SetActive(true);
		deathParticles.SetActive(true);
	}

	public override void PlayRebirth()
	{
		mainAnim.gameObject.SetActive(true);
		deathAnim.gameObject.SetActive(false);
		deathParticles.SetActive(false);
	}

	public override void PlayHit()
	{
		mainAnim.SetTrigger("hit");
	}

	private void OnEnable()
	{
		// Particles are turned off on every enable, dead or alive; the death animator gets
		// already_dead set to match.
		deathParticles.SetActive(false);

		if (baseEnemy.isDead)
		{
			mainAnim.gameObject.SetActive(false);
			deathAnim.gameObject.SetActive(true);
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
