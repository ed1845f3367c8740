/*
 * Drives a slug enemy that wanders sideways, backs away from a nearby player, and walks to dead
 * members of its group to revive them. Update sets the order each frame: a reachable corpse wins,
 * then a retreat from a close target, then random horizontal walking. Reaching a corpse starts a
 * cast in UseAbility. The cast's isCasting flag freezes Update until CastIsOver is called, and
 * RebirthSkill revives the corpses in range in between. Both calls arrive from outside through
 * SadSlugAnimTrigger, and the group list changes only through AddEnemy and RemoveEnemy.
 */
using System.Collections.Generic;
using UnityEngine;

public class SadSlug : Enemy {
    [Tooltip("Радар игрока.")]
    public PlayerRadar playerRadar;

    [Header("Sad Slug properties:")]
    public float minPlayerDistance;

    /// <summary>
    /// Only dead members within this distance of the slug are revived, so a corpse the slug stops
    /// beside at stopCorpDistance comes back only if it also lies inside this radius.
    /// </summary>
    public float rebirthRadius;
    /// <summary>
    /// Layers that block the random-walk rays and the line of sight to corpses.
    /// </summary>
    public LayerMask wallMask;

    [Space(6)]
    public SadSlugAnimControl anim;

    [Space(6)]
    public AudioClip rebirthSFX;

    public AudioClip deathSFX;
    public AudioClip hitSFX;

    #region Private fields

    private float timer;
    private float distance;
    /// <summary>
    /// Seconds between casts at a corpse. rebirthTimer counts down from this after each cast and
    /// starts at zero, so the first arrival at a corpse casts at once.
    /// </summary>
    public float rebirtCooldown = 3;
    /// <summary>
    /// Despite the name this is a duration: the seconds a retreat from the player lasts, counted by
    /// timer.
    /// </summary>
    public float rWalkTimer = 2;
    public float minWalkDistance = 5;
    public float maxWalkDistance = 10;
    /// <summary>
    /// Length of the current random walk, also used as the ray length when checking for walls.
    /// </summary>
    private float walkDistance;
    /// <summary>
    /// Distance to the corpse at which the slug stops walking and counts down to a cast.
    /// </summary>
    public float stopCorpDistance = 1;
    /// <summary>
    /// Distance covered so far in the current random walk, summed from speed times frame time
    /// rather than measured.
    /// </summary>
    private float curWalkDistance;
    private float deltaTime;
    private float rebirthTimer;
    private bool isWalkingFromPlayer;
    private bool isWalkingRandom;
    private bool isCasting;

    private Rigidbody rb;
    /// <summary>
    /// Group members this slug can revive. The list is created in Init, so AddEnemy and RemoveEnemy
    /// depend on Awake having run.
    /// </summary>
    private List<Enemy> enemies;
    private Vector3 direction;
    /// <summary>
    /// The corpse currently walked to; null when none is reachable.
    /// </summary>
    private Transform corpsTarget;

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
        enemies = new List<Enemy>();
        rb = GetComponent<Rigidbody>();
        timer = 0;
        distance = 0;
        isWalkingFromPlayer = false;
        isWalkingRandom = false;
        isDead = false;
        isCasting = false;
    }

    private void Update()
    {
        if (isDead) return;
        if (isCasting) return;

        deltaTime = Time.deltaTime;

        // Clears any velocity left by physics each frame, so movement comes only from MovePosition
        // in Walk.
        rb.velocity = Vector3.zero;
        if (target == null && corpsTarget == null)
        {
            if (!isWalkingRandom)
                StartHorizontalRandomWalk();

            HorizontalWalk();
        }

        // A reachable corpse takes priority over the player: when one is found, the rest of the
        // frame is skipped.
        if (EnemyCorpsIsExist())
        {
            FindNearestCorp();
            if (corpsTarget != null)
            {
                WalkToCorp();
                return;
            }
            else if (corpsTarget != null)
            {
                return;
            }
        }

        if (target == null)
            return;

        // Distance is measured every frame, but a retreat already under way is not restarted until
        // it times out.
        distance = Vector3.Distance(rb.position, target.position);

        if (distance < minPlayerDistance && !isWalkingFromPlayer)
            StartWalkFromPlayer();

        if (isWalkingFromPlayer)
        {
            WalkFromPlayer();
        }
        else
        {
            if (!isWalkingRandom)
                StartHorizontalRandomWalk();

            HorizontalWalk();
        }
    }

    private bool EnemyCorpsIsExist()
    {
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].isDead)
                return true;
        }
        // Reached only when no member is dead, so a corpse target left over from before a revival
        // is dropped here.
        corpsTarget = null;
        return false;
    }

    private void DefineCorpsTarget()
    {
        List<Transform> deadEnemies = new List<Transform>();
        for (int i = 0; i < enemies.Count; i++)
        {
            if (enemies[i].isDead) deadEnemies.Add(enemies[i].transform);
        }
        float curMin = 1000;
        for (int i = 0; i < deadEnemies.Count; i++)
        {
            if (IsWallThere(deadEnemies[i])) continue;
            float distance = Vector3.Distance(rb.position, deadEnemies[i].position);
            if (distance < curMin)
            {
                curMin = distance;
                corpsTarget = deadEnemies[i];
            }
        }
        if (corpsTarget == null)
        {
            return;
        }
        else
        {
            isWalkingFromPlayer = false;
            isWalkingRandom = false;
        }
    }

    private void StartHorizontalRandomWalk()
    {
        // walkDistance is drawn before the wall test because IsThereWall uses it as the ray
        // length. For example, a draw of 7 rejects a side with a wall closer than 7 units.
        walkDistance = Random.Range(minWalkDistance, maxWalkDistance);
        Vector3 dir = Vector3.zero;
        if (Random.Range(0, 2) == 0) dir = Vector3.left;
        else dir = Vector3.right;

        // Tries the other side. If both sides are blocked, it returns with isWalkingRandom still
        // false, so the next frame draws again.
        if (IsThereWall(dir))
        {
            dir = -dir;
            if (IsThereWall(dir)) return;
        }

        direction = dir;
        curWalkDistance = 0;
        isWalkingRandom = true;
        isWalkingFromPlayer = false;
    }

    private bool IsThereWall(Vector3 dir)
    {
        return Physics.Raycast(rb.position, dir, walkDistance,
            wallMask.value);
    }

    private void HorizontalWalk()
    {
        // direction stays zero until a walk or target first sets it, so nothing moves before that.
        if (direction == Vector3.zero) return;

        // Example: speed 2 and 0.02 s frames add 0.04 per frame, so a walkDistance of 6 ends after
        // 150 frames in the idle pose.
        float deltaDistance = speed * deltaTime;
        curWalkDistance += deltaDistance;

        if (curWalkDistance >= walkDistance)
        {
            isWalkingRandom = false;
            anim.PlayIdle();
            return;
        }

        Walk();
    }

    private void WalkToCorp()
    {
        if (corpsTarget == null) return;
        if (Vector3.Distance(corpsTarget.position, rb.position) >= stopCorpDistance)
        {
            // Left unnormalized here; Walk normalizes it.
            direction = corpsTarget.position - rb.position;
            Walk();
        }
        else
        {
            anim.PlayIdle();
            // The countdown only runs while the slug stands at the corpse.
            rebirthTimer -= Time.deltaTime;
            if (rebirthTimer <= 0)
            {
                UseAbility();
            }
        }
    }

    /// <summary>
    /// The nearest dead enemy that is not behind a wall, or null when there is none.
    /// </summary>
    private void FindNearestCorp()
    {
        bool found = false;
        for (int i = 0; i < enemies.Count; i++)
        {
            if (!enemies[i].isDead) continue;
            // The !found test short-circuits the comparison, so corpsTarget is read only once it
            // holds a corpse picked in this pass. With <=, a later corpse at equal distance
            // replaces an earlier one. The wall test comes after the distance test, so a nearer
            // corpse behind a wall is skipped and the current pick is kept.
            if (!found || Vector3.Distance(enemies[i].transform.position, rb.position)
                <= Vector3.Distance(corpsTarget.position, rb.position))
            {
                if (IsWallThere(enemies[i].transform))
                    continue;

                corpsTarget = enemies[i].transform;
                found = true;
            }
        }
        if (!found) corpsTarget = null;
    }

    private void UseAbility()
    {
        // Restarts the countdown and sets isCasting, which halts Update until CastIsOver.
        rebirthTimer = rebirtCooldown;
        isCasting = true;
        Rotate();
        anim.PlayAttack();
    }
    // Перерождение отряда.
    public void RebirthSkill()
    {
        // The sound plays whenever the list is nonempty, even if no corpse is in range.
        if (enemies.Count > 0) PlaySFX(rebirthSFX);
        foreach (var enemy in enemies)
        {
            // Dead members outside rebirthRadius stay dead and can become the next corpse target.
            if (enemy.isDead && Vector3.Distance(rb.position, enemy.transform.position) <= rebirthRadius)
            {
                enemy.Rebirth();
            }
        }
        corpsTarget = null;
    }

    public void CastIsOver()
    {
        isCasting = false;
    }

    private void StartWalkFromPlayer()
    {
        if (target == null) return;
        timer = 0;
        float angle = Random.Range(-90f, 90f);
        // Turns the away-from-player vector by up to 90 degrees either way, so the retreat never
        // starts out heading closer to the player. At exactly 90 degrees it runs sideways.
        direction = Quaternion.Euler(0, angle, 0)
            * (rb.position - target.position);
        isWalkingFromPlayer = true;
        isWalkingRandom = false;
    }

    private void WalkFromPlayer()
    {
        // timer restarts in StartWalkFromPlayer; with rWalkTimer 2, the retreat ends two seconds
        // later in the idle pose.
        timer += deltaTime;
        if (timer >= rWalkTimer)
        {
            isWalkingFromPlayer = false;
            anim.PlayIdle();
            return;
        }

        Walk();
    }

    private void Walk()
    {
        // Moves speed units per second along direction, whatever the length of that vector.
        rb.MovePosition(rb.position + direction.normalized * speed * deltaTime);

        Rotate();
        anim.PlayWalk();
    }

    private void Rotate()
    {
        // Facing uses only the sign of x, so an x of exactly zero faces right.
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
        if (isDead) return;

        base.Hit(damage, type);

        // Health drops here after base.Hit. Zero or below leads to Death; otherwise the hit
        // animation, sound and health display play.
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
        // Set after base.Death; it stops Update and further hits.
        isDead = true;
        PlaySFX(deathSFX);
    }

    public void AddEnemy(Enemy enemy)
    {
        enemies.Add(enemy);
    }

    public void RemoveEnemy(Enemy enemy)
    {
        enemies.Remove(enemy);
    }

    public override void Rebirth()
    {
        base.Rebirth();

        // Clears the walk and cast flags so Update draws fresh behaviour, and refills health.
        isWalkingFromPlayer = false;
        isWalkingRandom = false;
        isCasting = false;
        curLifes = lifes;
        anim.PlayRebirth();
        playerRadar.Scan();
    }

    private bool IsWallThere(Transform trg)
    {
        // The ray is only as long as the distance to trg, so only walls between the slug and trg
        // count.
        float dist = Vector3.Distance(trg.position, rb.position);
        Vector3 dir = trg.position - rb.position;
        if (Physics.Raycast(rb.position, dir,
                    dist, wallMask.value))
            return true;

        return false;
    }
}
