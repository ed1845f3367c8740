/*
 * Applies a player bullet's direct hit. After the shared base trigger handling runs, a live enemy
 * found above the struck collider takes the bullet's damage and type.
 */
using UnityEngine;

public class BulletBase : Bullet
{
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

            enemy.Hit(properties.damage, properties.type);

            Log("Damage: " + properties.damage + " to Enemy: " + enemy.name);
        }
    }
}
