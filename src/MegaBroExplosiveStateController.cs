/*
 * Explosive behaviour: after props.restDuration, it moves in random straight legs and runs its
 * shot behaviour each physics step. Every PlayState builds a fresh MegaBroExplosiveStateInfo and
 * passes shotBehavior the target held at that moment, so the target should be set before the state
 * starts. FixedUpdate does nothing until the rest coroutine calls MoveStart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MegaBroExplosiveStateController : MegaBroController
{
    public MegaBroExplosiveStateProperties props;
    public MegaBroShotSimple shotBehavior;

    MegaBroExplosiveStateInfo stateInfo;
    Rigidbody rb;
    Vector3 direction;

    public override void PlayState()
    {
        base.PlayState();
        Init();
        StartAlive();
    }
    
    void Init()
    {
        rb = GetComponentInParent<Rigidbody>();
        wallMask = MegaBro.instance.GetWallMask();
        stateInfo = new MegaBroExplosiveStateInfo();
        shotBehavior.Initialize(target);
    }

    void StartAlive()
    {
        StartCoroutine("StartAliveAsync");
    }

    IEnumerator StartAliveAsync()
    {
        // Moving and shooting start after the rest; FixedUpdate waits for MoveStart.
        yield return new WaitForSeconds(props.restDuration);

        stateInfo.MoveStart();
        direction = GetRandomDirection();
    }

    Vector3 GetRandomDirection()
    {
        Vector3[] directions = Directions.GetAvailableDirections(
                            Directions.EightDirections,
                            rb.position,
                            props.maxDistance + 2,
                            wallMask);

        // With no free direction the boss stands still until the next pick.
        if (directions.Length == 0) return Vector3.zero;

        int randIndex = Random.Range(0, directions.Length);
        return directions[randIndex];
    }

    void FixedUpdate()
    {
        if (!stateInfo.isMovingAndShooting) return;
        Move();
        shotBehavior.UpdateBehavior();
    }

    void Move()
    {
        // Uses the physics step: speed 3 at 0.02 s moves 0.06 per step.
        float step = props.speed * Time.fixedDeltaTime;

        stateInfo.IncreaseWalkedDistance(step);
        // The direction is replaced once the walked total reaches maxDistance, before this step's
        // move, so the step that crosses the limit already heads the new way.
        if (stateInfo.IsWalkedLong(props.maxDistance))
        {
            direction = GetRandomDirection();
            stateInfo.ResetWalkedDistance();
        }

        rb.MovePosition(rb.position + direction.normalized * step);
    }
}
