/*
 * On hitting a live enemy, the explosive bullet deals its damage, stops, spawns an effect at its
 * position and fires three child small bullets from there. The direction passed to Shot is kept so
 * the split can spread around it.
 */
using UnityEngine;

public class BulletExplosive : Bullet
{
    [Space(6)]
    [Header("Explosive bullet props:")]
    public SmallBullet sBullet1;
    public SmallBullet sBullet2;
    public SmallBullet sBullet3;

    [Space(6)]
    public GameObject explosiveFX;

    Vector3 direction;

    void Start()
    {
        // The children stay hidden until Divide fires them.
        sBullet1.gameObject.SetActive(false);
        sBullet2.gameObject.SetActive(false);
        sBullet3.gameObject.SetActive(false);
    }

    public override void Shot(Vector3 _direction)
    {
        base.Shot(_direction);

        direction = _direction;
    }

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

            Stop();
            Divide();

            Transform fx = Instantiate(explosiveFX).transform;
            fx.position = transform.position;

            Log("Damage: " + properties.damage + " to Enemy: " + enemy.name);
        }
    }

    void Divide()
    {
        Vector3 dir = direction;
        sBullet1.Shot(dir, transform.position, properties.type);

        // The three children leave 120 degrees apart around the y axis: straight on, +120 and
        // -120, covering the full circle.
        dir = Quaternion.Euler(0, 120, 0) * direction;
        sBullet2.Shot(dir, transform.position, properties.type);

        dir = Quaternion.Euler(0, -120, 0) * direction;
        sBullet3.Shot(dir, transform.position, properties.type);
    }
}
