/*
 * Base behaviour of the boss: while active, it walks in random straight legs, and every frame its
 * shot behaviour updates. PlayState lazily caches the rigidbody, animator and wall mask from the
 * MegaBro instance, so MegaBro must exist before the first call. StopState releases the shot
 * behaviour's shoot event.
 */
using System.Collections;
using UnityEngine;

public class MegaBroBaseStateController : MegaBroController
{
    public MegaBroBaseStateProperties props;

    [Space(6)]
    public MegaBroShotBase shotBaseBehaviour;

    Rigidbody rb;
    Vector3 direction;
    MegaBroAnimator animator;
    /// <summary>
    /// Guards Initialize, so the lookups and shotBaseBehaviour.Initialize run on the first
    /// PlayState only.
    /// </summary>
    bool isInitialized;

    void Initialize()
    {
        if (!isInitialized){
            rb = GetComponentInParent<Rigidbody>();
            shotBaseBehaviour.Initialize();
            animator = MegaBro.instance.GetAnimator();
            wallMask = MegaBro.instance.GetWallMask();
            isInitialized = true;
        }
    }

    public override void PlayState()
    {
        Debug.Log("PLAY BASE STATE");
        base.PlayState();
        Initialize();
        StartWalk();
    }

    void StartWalk()
    {
        StartCoroutine("RandomWalk");
    }

    public void Update()
    {
        shotBaseBehaviour.UpdateBehavior();
    }

    /// <summary>
    /// Endless loop of legs. Each leg picks a direction, then moves speed*deltaTime per frame until
    /// maxDistance is covered. For example, speed 2 and maxDistance 4 give a leg of about 2
    /// seconds.
    /// </summary>
    IEnumerator RandomWalk()
    {
        while (true)
        {
            UpdateDirection();

            float distanceCounter = 0;
            while (distanceCounter < props.maxDistance)
            {
                float step = props.speed * Time.deltaTime;
                distanceCounter += step;
                Walk(step);

                yield return null;
            }
        }
    }

    void UpdateDirection()
    {
        direction = GetRandomDirection();
    }

    Vector3 GetRandomDirection()
    {
        // Passes maxDistance + 2 with wallMask: a reach two units longer than one leg.
        Vector3[] directions = Directions.GetAvailableDirections(
                            Directions.EightDirections,
                            transform.position,
                            props.maxDistance + 2,
                            wallMask);

        if (NoDirections(directions)){
            // A zero direction keeps the boss in place for the whole leg, because its normalized
            // form is also zero.
            return Vector3.zero;
        }


        int randIndex = Random.Range(0, directions.Length);
        return directions[randIndex];
    }

    bool NoDirections(Vector3[] directions)
    {
        if (directions.Length == 0){
            Debug.LogError("Walls everywhere! (" + transform.name + ")");
        }

        return directions.Length == 0;
    }

    void Walk(float step)
    {
        animator.PlayMove();
        rb.MovePosition(rb.position + direction.normalized * step);
    }

    public override void SetTarget(Transform _target)
    {
        base.SetTarget (_target);
        shotBaseBehaviour.SetTarget(_target);
    }

    public override void StopState()
    {
        base.StopState();
        shotBaseBehaviour.UnsignOnshootTriggeredEvent();
    }
}
