/*
 * A water bullet applies the shared trigger handling, then deals its damage to the enemy above the
 * struck collider without checking whether that enemy is dead.
 */
using UnityEngine;

public class BulletWater : Bullet
{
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

            enemy.Hit(properties.damage, properties.type);

            Log("Damage: " + properties.damage + " to Enemy: " + enemy.name);
        }
    }

    #endregion Collision



}
