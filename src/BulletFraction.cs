/*
 * Fires together with two child small bullets that leave from the bullet's position at plus and
 * minus angle around the y axis. Also applies the usual direct hit to live enemies.
 */
using UnityEngine;

public class BulletFraction : Bullet
{
    [Space(6)]
    [Header("Fraction bullet props:")]
    public SmallBullet sBullet1;
    public SmallBullet sBullet2;
    public float angle = 30f;

    public override void Shot(Vector3 direction)
    {
        base.Shot(direction);

        // With the default angle of 30, the children spread 30 degrees either side of the main
        // path, a 60 degree fan in all.
        Vector3 dir = Quaternion.Euler(0, angle, 0) * direction;
        sBullet1.Shot(dir, transform.position, properties.type);

        dir = Quaternion.Euler(0, -angle, 0) * direction;
        sBullet2.Shot(dir, transform.position, properties.type);
    }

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

            enemy.Hit(properties.damage, properties.type);

            Log("Damage: " + properties.damage + " to Enemy: " + enemy.name);
        }
    }

    #endregion

}
