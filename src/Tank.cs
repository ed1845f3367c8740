/*
 * Drives a slow enemy that dodges out of line with the player, fires periodic bullet bursts and
 * scatters mines on death. Update zeroes velocity and advances the shot timer. It then either
 * continues a walk or checks whether the player shares its row or column; if so, it picks an axis
 * and a wall-limited walk length. Attack plays the attack animation and holds Update for the clip
 * length, while the bullets come from Shot, which TankAnimTrigger calls. Death fires up to three
 * mines in directions free of walls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Tank : Enemy
{
	[Space(10)]
	[Tooltip("Прицел. Должен быть в области пасти тихоходки.")]
	public Transform muzzle;
	[Tooltip("Префаб для пули.")]
	public EnemyBullet bulletPref;
	[Tooltip("Радар игрока.")]
	public PlayerRadar playerRadar;

	[Space(10)]
	public LayerMask wallMask;
	public TankMine minePref;

	[Space(6)]
	[Tooltip("Контроллер анимаций.")]
	public MobAnimControl anim;

	[Space(6)]
	public AudioClip deathSFX;
	public AudioClip hitSFX;

	[Space(10)]
	[Header("Tank properties")]
	[Tooltip("Макс. дистанция, на которой тихоходка может стрелять.")]
	public float maxShotDistance = 20f;
	[Tooltip("Минимальная дистанция до игрока, на этой дистанции тихоходка старается отойти подальше.")]
	public float minMoveDistance = 10f;
	[Tooltip("Периодичность стрельбы.")]
	public float shootingPeriod = 2f;
	[Tooltip("Ширина коридора (гор. и верт.). Когда ГГ входит в коридор, враг двигается.")]
	public float corridorWidth = 3f;
	[Tooltip("При выстреле минами персонаж проверяет расстояние до стен - это максимально доступное расточние..")]
	public float maxMineDistance = 20f;

	[Space(6)]
	public float minWalkDistance = 5f;
	public float maxWalkDistance = 10f;

	private Transform myTransform;
	private Vector3 moveDirection;
	private Rigidbody rb;
	private float timer;
	private float deltaTime;
	/// <summary>
	/// Computed once in Init, so a corridorWidth change after Awake has no effect.
	/// </summary>
	private float halfCor;
	private float walkDistance;
	private float curWalkDistance;
	private bool isMoving;
	/// <summary>
	/// True while the attack clip plays; Update does nothing until it clears.
	/// </summary>
	private bool isAttacking;

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		curLifes = lifes;
		myTransform = transform;
		rb = GetComponent<Rigidbody>();
		timer = 0;
		halfCor = corridorWidth / 2f;
		isMoving = false;
		isAttacking = false;
	}

	private void Update()
	{
		if (target == null) { return; }
		if (isDead) { return; }
		if (isAttacking) { return; }

		deltaTime = Time.deltaTime;
		// Clearing velocity every frame keeps collisions from pushing the tank; all motion goes
		// through MovePosition.
		rb.velocity = Vector3.zero;

		ShotTimer();

		if (isMoving)
		{
			Move();
		}
		else
		{
			CheckCorridor();
		}
	}

	private void ShotTimer()
	{
		timer += deltaTime;

		if (timer >= shootingPeriod)
		{
			float dist = Vector3.Distance(target.position, myTransform.position);

			if (dist < maxShotDistance)
			{
				Attack();
			}

			// The timer resets whether or not the player was in range, so the next check comes a
			// full period later.
			timer = 0;
			return;
		}
	}

	public override void Move()
	{
		Rotate();
		anim.PlayWalk();
		float step = speed * deltaTime;
		// Distance is counted before the move, so the frame that passes walkDistance ends the walk
		// without moving.
		curWalkDistance += step;

		if (curWalkDistance > walkDistance)
		{
			curWalkDistance = 0;
			isMoving = false;
			anim.PlayIdle();
			return;
		}

		rb.MovePosition(rb.position + moveDirection.normalized * step);
	}

	private void CheckCorridor()
	{
		bool moveVertical = false;
		bool moveHorizontal = false;

		// Example: with corridorWidth 3, halfCor is 1.5. A tank at x 10 sees a player at x 11 as
		// in its column and dodges sideways.
		if (target.position.x > (myTransform.position.x - halfCor))
		{
			if (target.position.x < (myTransform.position.x + halfCor))
			{
				moveHorizontal = true;
			}
		}
		if (target.position.z > (myTransform.position.z - halfCor))
		{
			if (target.position.z < (myTransform.position.z + halfCor))
			{
				moveVertical = true;
			}
		}

		MakeDecision(moveHorizontal, moveVertical);
	}

	private void MakeDecision(bool moveHorizontal, bool moveVertical)
	{
		if (!moveHorizontal && !moveVertical) { return; }

		// When the player is in both corridors, the axis is chosen by a coin flip, since integer
		// Random.Range(0, 2) yields 0 or 1.
		if (moveHorizontal && moveVertical)
		{
			if (UnityEngine.Random.Range(0, 2) == 0)
			{
				moveHorizontal = false;
			}
			else
			{
				moveVertical = false;
			}
		}

		// This draw is the default length; the wall probes in StartMoveHorizontal and
		// StartMoveVertical can replace it.
		walkDistance = UnityEngine.Random.Range(minWalkDistance, maxWalkDistance);

		if (moveHorizontal && !moveVertical)
		{
			StartMoveHorizontal();
		}
		else if (!moveHorizontal && moveVertical)
		{
			StartMoveVertical();
		}
	}

	private void StartMoveHorizontal()
	{
		bool left = true;
		bool right = true;

		RaycastHit hit;
		// Each side keeps its own walk length, so the chosen side stops short of its own wall.
		float leftDistance = walkDistance;
		// A side is closed when its wall is nearer than minWalkDistance. With no wall within
		// maxWalkDistance, the drawn length stands.
		if (Physics.Raycast(myTransform.position, Vector3.left, out hit, maxWalkDistance, wallMask.value))
		{
			if (hit.distance < minWalkDistance)
			{
				left = false;
			}
			else
			{
				// Keeps a two-unit gap before the wall.
				leftDistance = Random.Range(minWalkDistance, hit.distance - 2);
			}
		}
		if (Physics.Raycast(myTransform.position, Vector3.right, out hit, maxWalkDistance, wallMask.value))
		{
			if (hit.distance < minWalkDistance)
			{
				right = false;
			}
			else
			{
				walkDistance = Random.Range(minWalkDistance, hit.distance - 2);
			}
		}

		// With both sides closed the tank stays idle, and CheckCorridor tries again next frame.
		if (!left && !right)
		{
			isMoving = false;
			return;
		}

		if (left && right)
		{
			// With both sides open one is chosen at random.
			left = UnityEngine.Random.Range(0, 2) == 0;
			right = !left;
		}

		if (left)
		{
			moveDirection = Vector3.left;
			walkDistance = leftDistance;
		}
		else if (right)
		{
			moveDirection = Vector3.right;
		}

		isMoving = true;
	}

	private void StartMoveVertical()
	{
		bool front = true;
		bool back = true;

		RaycastHit hit;
		float frontDistance = walkDistance;
		if (Physics.Raycast(myTransform.position, Vector3.forward, out hit, maxWalkDistance, wallMask.value))
		{
			// The vertical check needs two extra units. For example, with minWalkDistance 5 a wall
			// at 9 stays open, and the walk length is drawn between 5 and 7.
			if (hit.distance < (minWalkDistance + 2))
			{
				front = false;
			}
			else
			{
				frontDistance = Random.Range(minWalkDistance, hit.distance - 2);
			}
		}
		if (Physics.Raycast(myTransform.position, Vector3.back, out hit, maxWalkDistance, wallMask.value))
		{
			if (hit.distance < (minWalkDistance + 2))
			{
				back = false;
			}
			else
			{
				walkDistance = Random.Range(minWalkDistance, hit.distance - 2);
			}
		}

		if (!front && !back)
		{
			isMoving = false;
			return;
		}

		if (front && back)
		{
			front = UnityEngine.Random.Range(0, 2) == 0;
			back = !front;
		}

		if (front)
		{
			moveDirection = Vector3.forward;
			walkDistance = frontDistance;
		}
		else if (back)
		{
			moveDirection = Vector3.back;
		}

		isMoving = true;
	}

	public override void Attack()
	{
		// moveDirection is reused here so Rotate turns the tank toward the target.
		moveDirection = target.position - muzzle.position;

		Rotate();

		if (IsWallThere(moveDirection) || SaveMeSystem.isActive) { return; }

		anim.PlayAttack();
		StartCoroutine("AttackAsync");
	}

	private IEnumerator AttackAsync()
	{
		isAttacking = true;
		// The hold lasts the attack clip's length from TankAnimController, so anim must be that
		// type.
		yield return new WaitForSeconds((anim as TankAnimController).GetAttackTime());
		isAttacking = false;
	}

	private void Rotate()
	{
		if (moveDirection.x < 0)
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
		ShotMines();
		PlaySFX(deathSFX);
	}

	private void ShotMines()
	{
		var dirs = GetAvailableDirections();

		// When every direction is blocked, no mine is fired.
		if (dirs.Count == 0) { return; }

		// Мины на случайные стороны
		int count = 3;
		// With at least three open directions, the count is 3 at 50%, 2 at 30% and 1 at 20%. With
		// fewer, the integer Random.Range excludes its upper bound, so two open directions give
		// one mine. Either way, count never exceeds the open directions.
		if (dirs.Count < count)
		{
			count = UnityEngine.Random.Range(1, dirs.Count);
		}
		else
		{
			float rand = UnityEngine.Random.Range(0f, 100f);
			if (rand < 50)
			{
				count = 3;
			}
			else if (rand < 80)
			{
				count = 2;
			}
			else
			{
				count = 1;
			}
		}

		CreateMines(dirs, count);
	}

	private List<Vector3> GetAvailableDirections()
	{
		var dirs = new List<Vector3>();
		Vector3[] availableDir = new Vector3[]
		{
			Vector3.left,
			new Vector3(-1, 0, 1),
			Vector3.forward,
			new Vector3(1, 0, 1),
			Vector3.right,
			new Vector3(1, 0, -1),
			Vector3.back,
			new Vector3(-1, 0, -1)
		};

		for (int i = 0; i < availableDir.Length; i++)
		{
			if (CheckShoot(availableDir[i]))
			{
				dirs.Add(availableDir[i]);
			}
		}

		return dirs;
	}

	private bool CheckShoot(Vector3 dir)
	{
		Vector3 pos = myTransform.position;

		// A direction counts as open only when no wall lies within maxMineDistance along it.
		if (Physics.Raycast(pos, dir, maxMineDistance, wallMask.value))
		{
			return false;
		}

		return true;
	}

	private void CreateMines(List<Vector3> dirs, int count)
	{
		bool createNext = true;
		int created = 0;

		while (createNext)
		{
			createNext = false;
			// At least one mine is created. Each call removes its direction, so no two mines share
			// one.
			CreateMine(ref dirs);

			created++;
			if (created < count)
			{
				createNext = true;
			}
		}
	}

	private void CreateMine(ref List<Vector3> dirs)
	{
		int r = UnityEngine.Random.Range(0, dirs.Count);
		var mine = Instantiate(minePref);
		mine.transform.position = myTransform.position;
		var myRoomObj = GetComponent<RoomObj>();
		// The mine is parented to the owning room when the tank has one, placing it in that room's
		// hierarchy.
		if (myRoomObj.OwnerRoom != null)
		{
			mine.transform.SetParent(myRoomObj.OwnerRoom.transform);
		}
		mine.Fly(dirs[r]);
		dirs.Remove(dirs[r]);
	}

	public override void Rebirth()
	{
		base.Rebirth();
		isAttacking = false;
		playerRadar.Scan();
		anim.PlayRebirth();
		// Stopping the coroutine and clearing isAttacking keeps a death mid-attack from leaving
		// Update blocked after rebirth.
		StopCoroutine("AttackAsync");
	}

	private bool IsWallThere(Vector3 direction)
	{
		if (target == null) { return false; }

		float distance = Vector3.Distance(target.position, muzzle.position);
		Vector3 pos = muzzle.position;
		if (Physics.Raycast(pos, direction, distance, wallMask.value))
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// Fires one bullet along each of Directions.EightDirections from the muzzle, then ends any
	/// walk and returns to idle.
	/// </summary>
	public void Shot()
	{
		Vector3[] dirs = Directions.EightDirections;

		for (int i = 0; i < dirs.Length; i++)
		{
			ShotBullet(dirs[i]);
		}

		isMoving = false;
		curWalkDistance = 0;
		anim.PlayIdle();
	}

	private void ShotBullet(Vector3 shotDirection)
	{
		EnemyBullet shot = Instantiate(bulletPref);

		shot.Shot(shotDirection, muzzle.position);
	}
}
