/*
 * A fire bullet deals its damage to the struck enemy. A wave then damages other enemies in a
 * sphere around the struck collider, each by its own chance roll, skipping dead ones and any with
 * a wall between them and the bullet. A flag blocks further direct damage while the wave is
 * active. It is cleared one physics step later, or when the object is disabled.
 */
using UnityEngine;

public class BulletFire : Bullet
{
    [Space(10)]
    [Header("Fire bullet otions:")]

    public LayerMask enemyMask;
    [Range(0,100)]
    public int addDamageChance = 50;

    public int addDamage = 1;

    public float ExplosionWaveRadius = 4.5f;

    /// <summary>
    /// Set by ExplosionWave. While true, OnTriggerEnter deals no direct or wave damage.
    /// </summary>
    private bool isInjuryArea = false;

    #region Collision

    public override void OnTriggerEnter(Collider other)
    {
        if (!isShooting)
            return;

        base.OnTriggerEnter(other);

        if (other.CompareTag("Enemy"))
        {
            Enemy enemy = other.GetComponentInParent<Enemy>();
            if (enemy == null)
                return;

            if (!isInjuryArea)
            {
                MainDamage(enemy, other);
                ExplosionWave(other);
            }
        }
    }

    void ExplosionWave(Collider other)
    {
        isInjuryArea = true;

        Collider[] all = Physics.OverlapSphere(other.transform.position, ExplosionWaveRadius, enemyMask.value);
        for (int i = 0; i < all.Length; i++)
        {
            // Only the exact struck collider is excluded. An enemy with several colliders in range
            // gets a separate roll for each one.
            if (all[i] != other)
            {
                Enemy enemy = all[i].GetComponentInParent<Enemy>();

                if (enemy == null)
                    continue;

                // Skips a dead enemy or one behind a wall; the wave goes on to the others.
                if (enemy.isDead)
                    continue;

                Vector3 dir = enemy.transform.position - transform.position;
                float dist = dir.magnitude;
                if (IsWallThere(dir, dist))
                    continue;

                DamageToEnemy(enemy);
                Log("Additive: " + enemy.name);
            }
        }

        // Invoke looks up DeactivateInjuryArea by its string name, so renaming that method stops
        // the flag from ever clearing here.
        Invoke("DeactivateInjuryArea", Time.fixedDeltaTime);
    }

    void DamageToEnemy(Enemy enemy)
    {
        // Float Random.Range includes 100, so a chance of 100 always ignites. With the default 50,
        // about half the enemies in the wave take addDamage.
        bool ignite = Random.Range(0f, 100f) <= addDamageChance;

        if (ignite)
        {
            enemy.Hit(addDamage, properties.type);
            MakeHitFX(enemy.transform.position);
        }
    }

    void MainDamage(Enemy enemy, Collider other)
    {
        enemy.Hit(properties.damage, properties.type);
        Log("Main: " + other.transform.parent.name);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Clears the flag so a bullet that is enabled again can deal direct damage from its first
        // hit.
        DeactivateInjuryArea();
    }

    void DeactivateInjuryArea()
    {
        isInjuryArea = false;
    }

    bool IsWallThere(Vector3 _direction, float _distance)
    {
        if (Physics.Raycast(transform.position, _direction, _distance, wallMask.value))
        {
            return true;
        }

        return false;
    }

    #endregion Collision
}
