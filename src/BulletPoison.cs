/*
 * A poison bullet deals its direct damage to a live enemy. It then rolls a chance, 30 percent by
 * default, to apply extra damage through the enemy's delayed hit.
 */
using UnityEngine;

public class BulletPoison : Bullet
{
    [Space(10)]
    [Header("Poison bullet otions:")]
    [Range(0, 100)]
    public int addDamageChance = 30;
    public int addDamage = 2;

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

            if (enemy.isDead)
                return;

            MainDamage(enemy, other);
            AdditiveDamage(enemy);
        }
    }

    void MainDamage(Enemy enemy, Collider other)
    {
        enemy.Hit(properties.damage, properties.type);
        Log("Main: " + other.transform.parent.name);
    }

    void AdditiveDamage(Enemy enemy)
    {
        bool poison = Random.Range(0f, 100f) <= addDamageChance;

        if (!poison)
            return;

        // The extra damage and a 2 second value go to HitDelay. How they are applied over time is
        // up to Enemy.
        enemy.HitDelay(addDamage, 2f, properties.type);
        Log("Additive: " + enemy.name);
    }

    #endregion Collision
}
