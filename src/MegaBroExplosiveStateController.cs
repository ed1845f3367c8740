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
        // Movement is meant to start after the rest; FixedUpdate still calls Move during the wait.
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

        // If no direction is free, Range returns 0 and indexing an empty array throws.
        int randIndex = Random.Range(0, directions.Length);
        return directions[randIndex];
    }

    void FixedUpdate()
    {
        Move();
        shotBehavior.UpdateBehavior();
    }

    void Move()
    {
        float step = props.speed * Time.fixedDeltaTime;

        // Distance is counted per physics step; after reaching maxDistance a new direction is
        // drawn and the count restarts from zero.
        stateInfo.IncreaseWalkedDistance(step);
        if (stateInfo.IsWalkedLong(props.maxDistance))
        {
            direction = GetRandomDirection();
            stateInfo.ResetWalkedDistance();
        }

        rb.MovePosition(rb.position + direction.normalized * step);
    }
}
