/*
 * Maps tank animation requests onto one animator's walk bool and hit and attack triggers, and
 * swaps that animator for a death effect object on death. GetAttackTime gives Tank the attack clip
 * length it waits on.
 */
using UnityEngine;

public class TankAnimController : MobAnimControl
{
	public Enemy baseEnemy;

	public Animator mainAnim;
	public GameObject deathFX;

	public AnimationClip attack;

	public override void PlayIdle()
	{
		mainAnim.SetBool("walk", false);
	}

	public override void PlayDeath()
	{
		mainAnim.gameObject.SetActive(false);
		deathFX.SetActive(true);
	}

	public override void PlayWalk()
	{
		mainAnim.SetBool("walk", true);
	}

	public override void PlayHit()
	{
		mainAnim.SetTrigger("hit");
	}

	public override void PlayAttack()
	{
		mainAnim.SetTrigger("attack");
	}

	public override void PlayRebirth()
	{
		mainAnim.gameObject.SetActive(true);
		deathFX.SetActive(false);
	}

	private void OnDisable()
	{
		// Clearing triggers and walk on disable keeps a stale hit or attack from playing when the
		// object returns.
		mainAnim.ResetTrigger("hit");
		mainAnim.ResetTrigger("attack");
		mainAnim.SetBool("walk", false);
	}

	private void OnEnable()
	{
		if (baseEnemy.isDead)
		{
			mainAnim.gameObject.SetActive(false);
		}
		else
		{
			mainAnim.gameObject.SetActive(true);
		}
	}

	public float GetAttackTime()
	{
		return attack.length;
	}
}
