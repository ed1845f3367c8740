/*
 * Runs a summoner boss state: after one rest it loops between casting minions and roaming while
 * shooting at the target. The cast waits for the OnCastTriggered animation event, whose handler
 * destroys the previous minions and spawns new ones around the boss. The roam is driven from
 * FixedUpdate, which moves the body, fires through MegaBroShotSimple and ends the phase once every
 * summoned minion is dead. LiveAsync moves between phases by polling the flags in
 * MegaBroShamanStateInfo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public struct MegaBroShamanStateInfo
{
    public bool isCastingSpell { get; private set; }
    public bool isMovingAndShooting { get; private set; }
    public bool isEnemiesCreated { get; private set; }

    private float walkedDistance;

    /// <summary>
    /// Also clears isMovingAndShooting, so FixedUpdate stops moving and shooting during the cast.
    /// </summary>
    public void CastStart()
    {
        isCastingSpell = true;
        isMovingAndShooting = false;
    }

    public void CastOver()
    {
        isCastingSpell = false;
        isEnemiesCreated = true;
    }

    public void MoveStart() => isMovingAndShooting = true;

    public void MoveOver() => isMovingAndShooting = false;

    public void IncreaseWalkedDistance(float step) => walkedDistance += step;

    public bool IsWalkedLong(float maxDistance) => walkedDistance >= maxDistance;

    public void ResetWalkedDistance() => walkedDistance = 0;

    /// <summary>
    /// Does not clear isEnemiesCreated; Init replaces the whole struct on each PlayState.
    /// </summary>
    public void Reset()
    {
        isCastingSpell = false;
        isMovingAndShooting = false;
        walkedDistance = 0;
    }

    public void AllEnemiesDead() => isEnemiesCreated = false;

}
public class MegaBroShamanStateController : MegaBroController
{
    public MegaBroShamanStateProperties props;
    public MegaBroShotSimple shotBehavior;
    public GameObject enemiesCastFX;

    private MegaBroShamanStateInfo stateInfo;
    private MegaBroAnimator animator;
    private Rigidbody rb;
    private Vector3 direction;

    private List<Enemy> enemyBuffer = new List<Enemy>();

    public override void PlayState()
    {
        base.PlayState();
        Init();
        StartLive();
    }

    private void Init()
    {
        // Runs on every PlayState, so stateInfo starts fresh each time, while enemyBuffer keeps
        // the minions of an earlier run until the next cast destroys them.
        rb = GetComponentInParent<Rigidbody>();
        animator = MegaBro.instance.GetAnimator();
        wallMask = MegaBro.instance.GetWallMask();
        stateInfo = new MegaBroShamanStateInfo();
        shotBehavior.Initialize(target);
    }

    private void StartLive()
    {
        StartCoroutine("LiveAsync");
    }

    private IEnumerator LiveAsync()
    {
        // Rest
        yield return new WaitForSeconds(props.restDuration);
        while (true)
        {
            // Cast enemies
            CastEnemies();
            while (stateInfo.isCastingSpell)
            {
                yield return null;
            }

            // Start shot and move
            StartMoveAndShoot();
            while (stateInfo.isMovingAndShooting)
            {
                yield return null;
            }
        }
    }

    private void CastEnemies()
    {
        stateInfo.CastStart();
        SignOnCastTriggeredEvent();
        animator.PlayCast();
    }

    private void SignOnCastTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnCastTriggered += CastEnemiesImmediately;
    }

    private void CastEnemiesImmediately()
    {
        UnsignOnCastTriggeredEvent();
        // Destroys the previous cast's minions whether or not they died, then empties the list.
        ClearEnemyBuffer();

        // Integer Random.Range excludes its upper bound, hence the +1: with counts 3 and 5 the
        // roll is 3, 4 or 5.
        int countOfEnemies = Random.Range(props.minEnemyCount, props.maxEnemyCount + 1);
        var availableDirections = Directions.GetAvailableDirectionsList(Directions.EightDirections,
            transform.position, props.maxEnemyDistance, wallMask);
        // A copy, so removing used prefabs never shrinks props.enemyPrefs.
        var availablePrefs = GetAvailablePrefs();
        CreateEnemies(countOfEnemies, availableDirections, availablePrefs);
        stateInfo.CastOver();
    }

    private void UnsignOnCastTriggeredEvent()
    {
        MegaBroAnimatorEvents.OnCastTriggered -= CastEnemiesImmediately;
    }

    private void ClearEnemyBuffer()
    {
        for (int i = 0; i < enemyBuffer.Count; i++)
        {
            Destroy(enemyBuffer[i].gameObject);
        }
        enemyBuffer.Clear();
    }

    private List<Enemy> GetAvailablePrefs() => new List<Enemy>(props.enemyPrefs);

    private void CreateEnemies(int countOfEnemies,
        List<Vector3> availableDirections, List<Enemy> availablePrefs)
    {
        // Make enemies
        for (int i = 0; i < countOfEnemies; i++)
        {
            // Each minion takes a distinct direction and a distinct prefab. Spawning stops early
            // when the free directions or prefabs run out, so fewer minions than rolled can appear.
            if (availableDirections.Count == 0 || availablePrefs.Count == 0) break;
            int enemyIndex = Random.Range(0, availablePrefs.Count);
            int dirIndex = Random.Range(0, availableDirections.Count);
            // Both bounds are included, and the direction is normalized below, so this is the
            // exact distance from the body.
            float distance = Random.Range(props.minEnemyDistance, props.maxEnemyDistance);
            var direction = availableDirections[dirIndex];

            var position = rb.position + direction.normalized * distance;

            var enemy = CreateEnemy(availablePrefs[enemyIndex], position);
            enemyBuffer.Add(enemy);
            availableDirections.RemoveAt(dirIndex);
            availablePrefs.RemoveAt(enemyIndex);

            MakeCreatingFX(position);
        }

        // Logs the rolled count, which can be higher than the number spawned when the loop breaks
        // early.
        Debug.Log("Enemies created: " + countOfEnemies);
    }

    private Enemy CreateEnemy(Enemy pref, Vector3 position)
    {
        var enemyObj = Instantiate(pref);
        enemyObj.transform.position = position;
        enemyObj.SetTarget(target);

        return enemyObj;
    }

    private void MakeCreatingFX(Vector3 position)
    {
        var fx = Instantiate(enemiesCastFX);
        fx.transform.position = position;
    }

    private void StartMoveAndShoot()
    {
        stateInfo.MoveStart();
        // Directions are checked over a fixed 6 units; with none free the direction is zero, so
        // the body stands still but keeps shooting.
        direction = GetRandomDirection();
    }

    private Vector3 GetRandomDirection()
    {
        var availableDirections = Directions.GetAvailableDirections(Directions.EightDirections,
            rb.position, 6, wallMask);
        if (availableDirections.Length == 0) return Vector3.zero;
        int randomIndex = Random.Range(0, availableDirections.Length);
        return availableDirections[randomIndex];
    }

    /// <summary>
    /// Time.deltaTime read inside FixedUpdate is the fixed step, so movement runs at props.speed
    /// units per second.
    /// </summary>
    private void FixedUpdate()
    {
        if (stateInfo.isMovingAndShooting)
        {
            Move();
            CheckCreatedEnemies();
            shotBehavior.UpdateBehavior();
        }
    }

    private void Move()
    {
        float step = props.speed * Time.deltaTime;
        // IsWalkLong adds the step before checking, so a new direction is picked after each
        // maxWalkDistance of travel: at speed 3 with 0.02 s steps and a distance of 6, that is
        // every 100 steps.
        if (IsWalkLong(step))
        {
            direction = GetRandomDirection();
            stateInfo.ResetWalkedDistance();
        }
        rb.MovePosition(rb.position + direction.normalized * step);
    }

    private bool IsWalkLong(float step)
    {
        stateInfo.IncreaseWalkedDistance(step);
        return stateInfo.IsWalkedLong(props.maxWalkDistance);
    }

    private void CheckCreatedEnemies()
    {
        // isEnemiesCreated stops the phase from ending before any cast. An empty enemyBuffer
        // counts as all dead, so if a cast spawns nothing the roam ends on the next physics step
        // and a new cast follows.
        if (stateInfo.isEnemiesCreated && IsAllEnemiesDead())
        {
            stateInfo.MoveOver();
            // The next roam then waits a full shot period before its first shot.
            shotBehavior.Reset();
            stateInfo.AllEnemiesDead();
        }
    }

    private bool IsAllEnemiesDead()
    {
        foreach (var enemy in enemyBuffer)
        {
            if (enemy.isAlive)
                return false;
        }
        return true;
    }

    public override void StopState()
    {
        base.StopState();
        // With the cast handler removed, a cast animation that plays after the stop spawns no
        // minions.
        stateInfo.Reset();
        UnsignOnCastTriggeredEvent();
    }
}
