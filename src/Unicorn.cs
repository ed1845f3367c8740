/*
 * Enemy that charges the player through a loop of timed states: aggressive wind-up, a straight run
 * to where the player stood, braking, idle, then a random walk that leads back to the aggressive
 * state. Each state is a Start method plus a coroutine or a FixedUpdate flag. DoesNotSeePlayer
 * sends the unicorn to idle whenever the chosen direction is zero. Movement writes the Rigidbody
 * position directly along direction, and ResetMoving stops all coroutines and flags before idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Unicorn : Enemy
{
    [Space(6)]
    [Header("Unicorn properties:")]
    public LayerMask wallMask;

    /// <summary>
    /// FixedUpdate moves the unicorn with the speed of each flag that is set.
    /// </summary>
    private bool isRunning;
    private bool isBraking;
    private bool isWalking;
    /// <summary>
    /// Set the first time the aggressive state sees the player, so the aggressive sound plays once
    /// until Death clears it.
    /// </summary>
    private bool sawPlayer;

    private Transform myTransform;
    private Rigidbody rb;

    /// <summary>
    /// The player's position when the run starts, flattened to the unicorn's height; the run ends
    /// near this point, not near the player's current position.
    /// </summary>
    private Vector3 targetPoint;
    private Vector3 direction;

    private UnicornAnimator anim;
    private UnicornSFX unicornSFX;

    [Space(6)]
    public float idleStateDuration = 2;

    [Space(6)]
    public float aggressiveStateDuration = 1.5f;

    [Space(6)]
    public float brakingDuration = 1;
    public float brakingSpeed = 1;

    [Space(6)]
    public float walkingDuration = 1;
    public float walkSpeed = 1;

    [Space(6)]
    public float distanceToStop = 0.5f;
    public float runSpeed = 1;

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        anim = GetComponentInChildren<UnicornAnimator>();
        unicornSFX = GetComponentInChildren<UnicornSFX>();

        myTransform = transform;
        rb = GetComponent<Rigidbody>();

        curLifes = lifes;
        isDead = false;
    }
    
    /// <summary>
    /// Only the first target while alive is taken; it goes through the base SetTargetImmediately
    /// and starts the state loop at once.
    /// </summary>
    public override void SetTarget(Transform _target)
    {
        if(target == null && isAlive)
        {
            base.SetTargetImmediately(_target);

            StartAggressiveState();
        }
    }

    private void StartAggressiveState()
    {
        direction = GetTargetDirection();

        // A zero direction means blocked, and DoesNotSeePlayer has already switched to idle, so
        // returning is enough.
        if (DoesNotSeePlayer(direction)) return;

        if(!sawPlayer)
        {
            unicornSFX.PlayAggressive();
            sawPlayer = true;
        }

        RotateModel(direction);
        isWalking = false;

        anim.PlayAggressive();
        StartCoroutine("AggressiveState");
    }

    private Vector3 GetTargetDirection()
    {
        Vector3 targetProjection = GetTargetProjection();

        Vector3 dir = targetProjection - myTransform.position;

        // A blocked line is reported as Vector3.zero, which callers read as not seeing the player;
        // a target exactly at the unicorn's flat position also gives zero.
        if(IsWallThere(dir, dir.magnitude))
        {
            return Vector3.zero;
        }

        return dir;
    }

    private Vector3 GetTargetProjection()
    {
        // Runs Init early when this is called before Start has cached the transform.
        if(myTransform == null)
        {
            Init();
        }

        Vector3 _targetProjection = target.position;
        _targetProjection.y = myTransform.position.y;

        return _targetProjection;
    }

    private bool IsWallThere(Vector3 dir, float distance)
    {
        RaycastHit hit;

        // Sweeps a sphere of radius 0.2 rather than a thin ray, so gaps narrower than that count
        // as walls.
        if(Physics.SphereCast(myTransform.position, 0.2f, dir, out hit, distance, wallMask.value))
        {
            return true;
        }

        return false;
    }

    private bool DoesNotSeePlayer(Vector3 dir)
    {
        bool doesNotSee = dir == Vector3.zero;

        if (doesNotSee)
        {
            StartIdleState();
        }

        return doesNotSee;
    }

    private void StartIdleState()
    {
        ResetMoving();

        unicornSFX.StopRun();

        anim.PlayIdle();
        StartCoroutine("IdleState");
    }

    private IEnumerator IdleState()
    {
        yield return new WaitForSeconds(idleStateDuration);

        StartWalkState();
    }

    private void StartWalkState()
    {
        direction = GetRandomDirection();

        if (DoesNotSeePlayer(direction)) return;

        RotateModel(direction);
        isWalking = true;

        anim.PlayWalk();
        StartCoroutine("Walk");
    }

    private Vector3 GetRandomDirection()
    {
        List<Vector3> availableDirections = GetAvailableDirections();

        // An empty list returns zero, which sends the unicorn back to idle.
        if (availableDirections.Count == 0) return Vector3.zero;

        int randomID = Random.Range(0, availableDirections.Count);

        return availableDirections[randomID];
    }

    private List<Vector3> GetAvailableDirections()
    {
        Vector3[] _dirs = Directions.EightDirections;
        List<Vector3> available = new List<Vector3>();

        foreach (Vector3 _d in _dirs)
        {
            // Each of the eight directions is cast 4 units, and a direction is dropped if a wall
            // lies within that length.
            if (!IsWallThere(_d, 4))
            {
                available.Add(_d);
            }
        }

        return available;
    }

    private void RotateModel(Vector3 _direction)
    {
        // An x of exactly zero faces right.
        if(_direction.x >= 0)
        {
            anim.TurnRight();
        }
        else
        {
            anim.TurnLeft();
        }
    }

    private IEnumerator Walk()
    {
        // The walk lasts walkingDuration unless a wall cuts it short through StopWalking, and then
        // checks for the player again.
        yield return new WaitForSeconds(walkingDuration);

        StartAggressiveState();
    }

    private IEnumerator AggressiveState()
    {
        yield return new WaitForSeconds(aggressiveStateDuration);

        StartRunningState();
    }

    private void StartRunningState()
    {
        direction = GetTargetDirection();

        if (DoesNotSeePlayer(direction)) return;

        targetPoint = GetTargetProjection();

        RotateModel(direction);

        anim.PlayRun();
        unicornSFX.PlayRun();

        isRunning = true;
    }

    private void FixedUpdate()
    {
        if (isRunning)
        {
            Run();
        }

        if (isBraking)
        {
            BrakingMove();
        }

        if (isWalking)
        {
            WalkingMove();
        }
    }

    private void Run()
    {
        // Moves before the distance check; e.g. runSpeed 10 with a 0.02 fixed step moves 0.2 units
        // per call, and braking starts after the step that ends within distanceToStop.
        Move(runSpeed);

        if (CloseToPoint())
        {
            StartBrakingState();
        }
    }

    private void Move(float _speed)
    {
        // The position changes by the normalized direction times speed times fixedDeltaTime each
        // physics step; e.g. speed 5 and 0.02 give 0.1 units.
        rb.position += direction.normalized * Time.fixedDeltaTime * _speed;
    }

    /// <summary>
    /// The distance includes y, and targetPoint was taken at the unicorn's height.
    /// </summary>
    private bool CloseToPoint()
    {
        return Vector3.Distance(myTransform.position, targetPoint) < distanceToStop;
    }

    private void StartBrakingState()
    {
        anim.PlayBraking();

        unicornSFX.StopRun();
        unicornSFX.PlayBraking();

        isRunning = false;
        isBraking = true;

        StartCoroutine("Braking");
    }

    private IEnumerator Braking()
    {
        yield return new WaitForSeconds(brakingDuration);

        StartIdleState();
    }

    private void BrakingMove()
    {
        // A wall within 0.5 units ahead ends braking early, but the move below still runs once in
        // this step.
        if(IsWallThere(direction, 0.5f))
        {
            StopBraking();
        }

        Move(brakingSpeed);
    }

    private void StopBraking()
    {
        StopCoroutine("Braking");
        StartIdleState();
    }

    private void WalkingMove()
    {
        // Walking ends early on a wall within 0.5 units in the same way, still moving once this
        // step.
        if(IsWallThere(direction, 0.5f))
        {
            StopWalking();
        }

        Move(walkSpeed);
    }

    private void StopWalking()
    {
        StopCoroutine("Walk");
        StartIdleState();
    }

    /// <summary>
    /// Damage applies only while alive; at zero or below Death runs, otherwise the hit animation
    /// plays and ShowLifes is called.
    /// </summary>
    public override void Hit(int damage, BulletType type)
    {
        if(isAlive)
        {
            curLifes -= damage;

            if(curLifes <= 0)
            {
                Death();
            }
            else
            {
                anim.PlayHit();
                ShowLifes();
            }
        }
    }

    public override void Death()
    {
        base.Death();

        unicornSFX.StopRun();

        anim.PlayDeath();
        unicornSFX.PlayDeath();

        // Clears movement and sawPlayer, so a reborn unicorn plays its aggressive sound again.
        Reset();

        // Disabling the component stops FixedUpdate, and Rebirth turns it back on.
        enabled = false;
    }

    private void Reset()
    {
        ResetMoving();

        sawPlayer = false;
    }

    private void ResetMoving()
    {
        StopAllCoroutines();

        isWalking = false;
        isRunning = false;
        isBraking = false;
    }

    public override void Rebirth()
    {
        base.Rebirth();

        enabled = true;

        anim.ResetAllAnimations();
        GetComponentInChildren<PlayerRadar>().Scan();
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Any collision with a Wall component drops the unicorn into idle, whatever state it was
        // in.
        if (collision.collider.GetComponent<Wall>())
        {
            StartIdleState();
        }
    }
}
