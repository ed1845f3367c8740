/*
 * Drives a ranged enemy that walks toward its target, steps back when the target is close, and
 * fires on a fixed period. Update halts while there is no target, while the enemy is dead, and
 * while isAttacking is set. Attack starts the attack animation. Shot spawns the bullet and
 * ResetAttack resumes movement, and both are reached through SlowboatAnimTrigger. A retreat keeps
 * firing on the same timer as the approach.
 */
using UnityEngine;

public class Slowboat : Enemy
{
    [Tooltip("Радар игрока.")]
    public PlayerRadar playerRadar;

    [Header("Slowboat properties:")]
    [Tooltip("Макс. дистанция, на которой тихоходка может стрелять.")]
    public float maxShotDistance = 20f;

    [Tooltip("Минимальная дистанция до игрока, на этой дистанции тихоходка старается отойти подальше.")]
    public float minMoveDistance = 10f;

    [Tooltip("Периодичность стрельбы.")]
    public float shootingPeriod = 2f;

    [Tooltip("Время для рандомной ходьбы в противоположную сторону от игрока.")]
    public float randomWalkTime = 2f;

    [Tooltip("Префаб для пули.")]
    public EnemyBullet bulletPref;

    [Space(10)]
    [Tooltip("Прицел. Должен быть в области пасти тихоходки.")]
    public Transform muzzle;

    [Space(6)]
    public LayerMask wallMask;

    [Tooltip("Контроллер анимаций.")]
    public MobAnimControl anim;

    [Space(6)]
    public AudioClip deathSFX;

    public AudioClip shotSFX;

    #region Private fields

    private Transform myTransform;
    private Rigidbody rb;
    private Vector3 direction;
    private bool isRandomWalk;
    private bool isAttacking;
    private float distance;
    /// <summary>
    /// Seconds since the last shot attempt.
    /// </summary>
    private float timer;
    /// <summary>
    /// Time spent in the current retreat, compared against rWalkTime.
    /// </summary>
    private float rWalkTimer;
    private float deltaTime;
    /// <summary>
    /// Length of the current retreat, drawn in StartRandomWalk.
    /// </summary>
    private float rWalkTime;

    #endregion Private fields

    #region Monobehavior API

    private void Awake()
    {
        Init();
    }

    #endregion Monobehavior API

    private void Init()
    {
        curLifes = lifes;
        myTransform = transform;
        rb = GetComponent<Rigidbody>();
        timer = 0;
        rWalkTimer = 0;
        isDead = false;
    }

    private void Update()
    {
        if (target == null)
            return;

        if (isAttacking) return;
        if (isDead) return;

        deltaTime = Time.deltaTime;
        // Clears leftover physics velocity so only MovePosition moves the body.
        rb.velocity = Vector3.zero;

        // A retreat runs to its end, or to the end of an attack, before distance is checked again.
        if (isRandomWalk)
        {
            RandomWalk();
            return;
        }

        // Distance is refreshed only outside a retreat, so shots during a retreat test the
        // distance from the frame it began.
        distance = Vector3.Distance(target.position, myTransform.position);

        // At or inside minMoveDistance, the boat retreats instead of approaching.
        if (distance <= minMoveDistance)
        {
            StartRandomWalk();
            return;
        }

        Walk();
    }

    private void StartRandomWalk()
    {
        Vector3 toTarget = target.position - myTransform.position;
        float angle = Random.Range(-45f, 45f);
        // Points away from the target, turned up to 45 degrees either way, and normalized.
        direction = (Quaternion.Euler(0, angle, 0) * -toTarget).normalized;
        isRandomWalk = true;
        // The duration is randomWalkTime plus or minus one second, clamped at zero. A value of 2
        // gives 1 to 3 seconds; 0.5 can draw a negative value, which becomes 0 and ends the
        // retreat after one frame.
        rWalkTime = Mathf.Max(0f, Random.Range(randomWalkTime - 1, randomWalkTime + 1));
        rWalkTimer = 0;
    }

    private void RandomWalk()
    {
        rWalkTimer += deltaTime;
        // The frame that ends the retreat still fires and moves.
        if (rWalkTimer >= rWalkTime) isRandomWalk = false;
        ShotTimer();
        Move();
    }

    private void Walk()
    {
        ShotTimer();
        direction = target.position - myTransform.position;
        Move();
    }

    public override void Move()
    {
        // Flattening y keeps movement horizontal even when the target is higher or lower.
        direction.y = 0;

        Rotate();
        // Nothing here switches the walk animation back to idle.
        if (speed != 0)
            anim.PlayWalk();

        rb.MovePosition(rb.position + direction.normalized * speed * deltaTime);
    }

    private void ShotTimer()
    {
        timer += deltaTime;
        // The timer resets whether or not a shot is fired. With shootingPeriod 2, a target out of
        // range or behind a wall waits another two seconds before the next try.
        if (timer >= shootingPeriod)
        {
            if (distance < maxShotDistance && !SaveMeSystem.isActive)
                Attack();
            timer = 0;
        }
    }

    public override void Attack()
    {
        direction = target.position - muzzle.position;
        // A blocked shot returns before isAttacking is set, so movement continues.
        if (IsWallThere(direction)) return;
        Rotate();
        anim.PlayAttack();
        // Holds Update until ResetAttack.
        isAttacking = true;
    }

    public void Shot()
    {
        EnemyBullet bullet = Instantiate(bulletPref);
        // Aims again when Shot runs, at where the target is at that moment.
        direction = target.position - muzzle.position;
        bullet.Shot(direction, muzzle.position);

        PlaySFX(shotSFX);
    }

    public void ResetAttack()
    {
        isAttacking = false;
        // The attack aimed direction at the target, so a retreat under way is drawn again.
        isRandomWalk = false;
    }

    private void Rotate()
    {
        if (direction.x < 0)
            anim.TurnLeft();
        else
            anim.TurnRight();
    }

    public override void Hit(int damage, BulletType type)
    {
        if (isDead) return;
        base.Hit(damage, type);

        // Same health rule as the slug, but with no hit sound.
        curLifes -= damage;
        if (curLifes <= 0)
        {
            Death();
        }
        else
        {
            anim.PlayHit();
            ShowLifes();
        }
    }

    public override void Death()
    {
        base.Death();
        anim.PlayDeath();
        isDead = true;
        PlaySFX(deathSFX);
    }

    public override void Rebirth()
    {
        base.Rebirth();
        anim.PlayRebirth();
        // Clears isAttacking, so a death during an attack does not leave Update halted after
        // revival.
        isAttacking = false;
        playerRadar.Scan();
    }

    private bool IsWallThere(Vector3 direction)
    {
        // With no target, nothing counts as a wall.
        if (target == null) return false;

        // The ray runs from the muzzle only as far as the target, so walls behind the target do
        // not block.
        float dist = Vector3.Distance(target.position, muzzle.position);
        if (Physics.Raycast(muzzle.position, direction,
                dist, wallMask.value))
            return true;

        return false;
    }
}
