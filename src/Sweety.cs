/*
 * Drives a ranged enemy that keeps away from other enemies and from the player while shooting at
 * it, and explodes on death. Update damps velocity and then takes one of three paths: it finishes
 * a timed random walk, flees the nearest live enemy reported by the radar, or steers relative to
 * the player. Walk moves the enemy and fires on a period timer. Hit counts down lives, Death
 * triggers the explosion, and Rebirth reruns Init.
 */
using UnityEngine;
using System.Collections.Generic;

public class Sweety : Enemy
{
	[Space(6)]
	public EnemyBullet bulletPref;
	public Transform muzzle;
	public PlayerRadar playerRadar;

	[Header("Explosion props:")]
	public LayerMask explosionVictim;
	public float explosionRadius;
	public int explosionDamage;

	[Space(6)]
	public SweetyAnimControl anim;
	public SweetyWeapon weapon;
	public LayerMask wallMask;

	[Space(6)]
	public AudioClip deathSFX;
	public AudioClip hitSFX;
	public AudioClip shotSFX;

	[Space(6)]
	[Header("Sweety properties:")]
	[Tooltip("Макс. расстояние, на котором Сахарок может стрелять.")]
	public float maxShotDistance = 10f;
	[Tooltip("Минимальное расстояние до игрока, на котором держится Сахарок.")]
	public float minPlayerDistance = 10f;
	[Tooltip("Минимальное расстояние до других врагов, на котором держится Сахарок.")]
	public float minEnemyDistance = 8f;
	[Tooltip("Периодичность выстрела.")]
	public float shotDuration = 0.5f;
	[Tooltip("Время свободной прогулки в указанную сторону.")]
	public float rWalkDuration = 2f;

	private float shotTimer;
	private float walkTimer;
	private float deltaTime;
	private bool isWalkingRandom;
	private Vector3 direction;
	private Rigidbody rb;
	/// <summary>
	/// Filled by EnemyRadarSweety through AddEnemy and RemoveEnemy; destroyed entries are purged by
	/// CleanerWork before each scan.
	/// </summary>
	private List<Transform> enemies;

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		curLifes = lifes;
		shotTimer = 0;
		walkTimer = 0;
		isWalkingRandom = false;
		rb = GetComponent<Rigidbody>();
		enemies = new List<Transform>();
	}

	private void Update()
	{
		if (isDead) { return; }

		deltaTime = Time.deltaTime;

		// Halving each frame bleeds off velocity from outside pushes, since movement itself goes
		// through MovePosition.
		if (rb.velocity.magnitude > 0)
		{
			rb.velocity *= .5f;
		}

		// Without a target the enemy only wanders away from other enemies; it never reaches
		// CheckPlayerDistance.
		if (target == null)
		{
			if (isWalkingRandom)
			{
				WalkRandom();
				return;
			}

			CheckEnemyDistance();
			return;
		}

		if (isWalkingRandom)
		{
			WalkRandom();
			return;
		}

		// Keeping distance from enemies takes priority over steering toward or away from the
		// player.
		if (CheckEnemyDistance()) { return; }

		CheckPlayerDistance();
		Walk();
	}

	public void AddEnemy(Transform enemy)
	{
		enemies.Add(enemy);
	}

	public void RemoveEnemy(Transform enemy)
	{
		enemies.Remove(enemy);
	}

	/// <summary>
	/// Finds the nearest live enemy. When it is within minEnemyDistance, starts a timed walk away
	/// from it, turned by up to 90 degrees either way, and returns true. Enemies farther than 999
	/// units are never chosen.
	/// </summary>
	private bool CheckEnemyDistance()
	{
		CleanerWork();

		float minDistance = 999;
		float dist = 0;
		Transform curEnemy = null;

		for (int i = 0; i < enemies.Count; i++)
		{
			dist = Vector3.Distance(rb.position, enemies[i].position);
			if (enemies[i].GetComponent<Enemy>().isDead) { continue; }
			if (dist < minDistance)
			{
				minDistance = dist;
				curEnemy = enemies[i];
			}
		}

		if (minDistance > minEnemyDistance) { return false; }
		if (curEnemy == null) { return false; }

		var rand = Random.Range(-90f, 90f);
		direction = Quaternion.Euler(0, rand, 0) * (rb.position - curEnemy.position);
		direction = direction.normalized;
		StartWalk();

		return true;
	}

	private void CleanerWork()
	{
		// Unity's equality reports destroyed Transforms as null. The scan restarts after every
		// removal so shifted indices are never skipped.
		bool removedNull = true;

		while (removedNull)
		{
			removedNull = false;
			for (int i = 0; i < enemies.Count; i++)
			{
				if (enemies[i] == null)
				{
					enemies.RemoveAt(i);
					removedNull = true;
					break;
				}
			}
		}
	}

	private void StartWalk()
	{
		isWalkingRandom = true;
		walkTimer = 0;
	}

	private void WalkRandom()
	{
		walkTimer += deltaTime;

		if (walkTimer >= rWalkDuration)
		{
			isWalkingRandom = false;
			return;
		}

		Walk();
	}

	private void Walk()
	{
		shotTimer += deltaTime;
		
		// The timer keeps growing until Shot gets past its range check. Once the period has
		// passed, a shot is tried every frame until the player is within maxShotDistance.
		if (shotTimer >= shotDuration)
		{
			Shot();
		}

		Rotate();
		anim.PlayWalk();

		// A wall within 1.5 units ahead stops movement but not turning, animation or shooting.
		if (IsWallThere(direction, 1.5f)) { return; }
		rb.MovePosition(rb.position + direction.normalized * speed * deltaTime);
	}

	private void CheckPlayerDistance()
	{
		if (target == null) { return; }

		float dist = Vector3.Distance(target.position, rb.position);
		// Too close: walk away for rWalkDuration with up to 90 degrees of spread. Otherwise head
		// toward the player with up to 45 degrees of spread, recomputed every frame.
		if (dist < minPlayerDistance)
		{
			var rand = Random.Range(-90f, 90f);
			direction = Quaternion.Euler(0, rand, 0) * (rb.position - target.position);
			direction = direction.normalized;
			StartWalk();
		}
		else
		{
			var rand = Random.Range(-45f, 45f);
			direction = Quaternion.Euler(0, rand, 0) * (target.position - rb.position);
			direction = direction.normalized;
		}
	}

	public void Shot()
	{
		if (target == null) { return; }
		if (Vector3.Distance(target.position, rb.position) > maxShotDistance) { return; }

		// The timer resets before the wall check, so a blocked shot still waits a full period.
		shotTimer = 0;
		Vector3 dir = target.position - muzzle.position;

		if (IsWallThere(dir) || SaveMeSystem.isActive) { return; }

		EnemyBullet bullet = Instantiate(bulletPref);
		bullet.Shot(dir, muzzle.position);
		anim.PlayAttack();
		PlaySFX(shotSFX);
	}

	private void Rotate()
	{
		if (target != null)
		{
			if ((target.position - rb.position).x < 0)
			{
				anim.TurnLeft();
			}
			else
			{
				anim.TurnRight();
			}
			return;
		}

		if (direction.x < 0)
		{
			anim.TurnLeft();
		}
		else
		{
			anim.TurnRight();
		}
	}

	public override void Hit(int damage, BulletType type)
	{
		if (isDead) { return; }

		base.Hit(damage, type);

		curLifes -= damage;

		if (curLifes <= 0)
		{
			Death();
		}
		else
		{
			anim.PlayHit();
			PlaySFX(hitSFX);
			ShowLifes();
		}
	}

	public override void Death()
	{
		base.Death();
		anim.PlayDeath();
		isDead = true;
		Explosion();
		PlaySFX(deathSFX);
	}

	private void Explosion()
	{
		var victims = Physics.OverlapSphere(rb.position, explosionRadius, explosionVictim.value);

		for (int i = 0; i < victims.Length; i++)
		{
			// Если локальный игрок
			if (victims[i].CompareTag("Player"))
			{
				var curHero = victims[i].GetComponentInParent<Control>();
				if (curHero == null) { continue; }

				Vector3 heroPos = curHero.transform.position;
				// Flattening the hero's height makes the wall ray horizontal at the enemy's own
				// height.
				heroPos.y = rb.position.y;
				Vector3 dir = (heroPos - rb.position).normalized;

				float distance = Vector3.Distance(rb.position, heroPos);

				if (IsWallThere(dir, distance)) { continue; }

				curHero.Hit(explosionDamage);
				// Damage goes to the first Player collider with a clear line, and then the scan
				// stops.
				return;
			}
		}
	}

	public override void Rebirth()
	{
		base.Rebirth();
		// Init resets lives and timers and replaces the enemies list, so radar contacts gathered
		// before death are dropped.
		Init();
		anim.PlayRebirth();
		playerRadar.Scan();
	}

	public override void SetTarget(Transform _target)
	{
		base.SetTarget(_target);
		weapon.SetTarget(_target);
	}

	private bool IsWallThere(Vector3 _direction, float _distance)
	{
		Vector3 pos = transform.position;
		if (Physics.Raycast(pos, _direction, _distance, wallMask.value))
		{
			return true;
		}

		return false;
	}

	private bool IsWallThere(Vector3 _direction)
	{
		if (target == null) { return false; }

		float distance = Vector3.Distance(target.position, muzzle.position);
		Vector3 pos = muzzle.position;
		if (Physics.Raycast(pos, _direction, distance, wallMask.value))
		{
			return true;
		}

		return false;
	}
}
