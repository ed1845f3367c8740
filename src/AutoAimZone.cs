using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tracks enemies inside the sphere trigger and gives the direction to the nearest one that is not
/// dead and not behind a wall.
/// </summary>
public class AutoAimZone : MonoBehaviour
{
    public static AutoAimZone instance;
    public LayerMask wallMask;

    private List<Enemy> pool;
    private Transform myTransform;
    private float radius;
    private float baseRadius;

    private void Awake()
    {
        CreateSingleton();
        Initialize();
        SignOnWeaponBoosterUpdateEvent();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Initialize()
    {
        pool = new List<Enemy>();
        myTransform = transform;
        radius = baseRadius = GetComponent<SphereCollider>().radius;
    }

    void SignOnWeaponBoosterUpdateEvent()
    {
        WeaponBoosters.OnWeaponBoosterChanged += UpdateRange;
    }

    void UpdateRange()
    {
        SphereCollider collider = GetComponent<SphereCollider>();
        // Recomputed from the base radius, so booster changes do not compound.
        collider.radius = baseRadius * WeaponBoosters.autoAimMultiple;
        this.radius = collider.radius;
    }

    private void OnDestroy()
    {
        UnsignOnWeaponBoosterUpdateEvent();
    }

    void UnsignOnWeaponBoosterUpdateEvent()
    {
        WeaponBoosters.OnWeaponBoosterChanged -= UpdateRange;
    }

    private void OnTriggerEnter(Collider other)
    {
        // May add null or the same enemy more than once when an enemy has several colliders;
        // ClearPool removes nulls and out-of-range entries.
        pool.Add(other.GetComponentInParent<Enemy>());
    }

    private void OnTriggerExit(Collider other)
    {
        pool.Remove(other.GetComponentInParent<Enemy>());
    }

    private Transform GetNear()
    {
        ClearPool();

        Transform nearest = null;
        // Enemies 1000 or more units away are never chosen.
        float minDistance = 1000;
        float dist = 0;
        for (int i = 0; i < pool.Count; i++)
        {
            Enemy enemy = pool[i];

            if (enemy.isDead)
            {
                continue;
            }

            Vector3 pos = enemy.transform.position;
            // The wall ray is cast level at the zone's height; the distance compared afterwards is
            // the full 3D distance.
            pos.y = myTransform.position.y;
            Vector3 dir = (pos - myTransform.position).normalized;
            float flatDist = Vector3.Distance(pos, myTransform.position);

            if (isWallThere(dir, flatDist))
            {
                continue;
            }

            dist = Vector3.Distance(myTransform.position, enemy.transform.position);

            if (dist < minDistance)
            {
                minDistance = dist;
                nearest = enemy.transform;
            }
        }

        return nearest;
    }

    public Vector3 GetNearDirection()
    {
        var target = GetNear();

        if (target == null)
        {
            // A zero vector means no target; callers must treat it as "no aim".
            return Vector3.zero;
        }

        return (target.position - myTransform.position).normalized;
    }

    private void ClearPool()
    {
        bool needReset = true;
        // Starts the scan again after every removal, since RemoveAt shifts the indices; this costs
        // O(n²) in the worst case.
        while (needReset)
        {
            needReset = false;

            for (int i = 0; i < pool.Count; i++)
            {
                if (pool[i] == null)
                {
                    pool.RemoveAt(i);
                    needReset = true;
                    break;
                }

                // Also drops entries whose trigger exit was missed, such as enemies that were
                // disabled or moved by teleport.
                if (Vector3.Distance(myTransform.position, pool[i].transform.position) > radius)
                {
                    pool.RemoveAt(i);
                    needReset = true;
                    break;
                }
            }
        }
    }

    private bool isWallThere(Vector3 _direction, float _distance)
    {
        bool hitTrue = Physics.Raycast(myTransform.position, _direction, _distance, wallMask.value);

        if (hitTrue)
        {
            return true;
        }

        return false;
    }
}
