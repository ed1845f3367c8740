/*
 * A grenade explodes either on touching a live enemy or when its life timer runs out, whichever
 * comes first. The explosion stops the bullet and its timer and damages the enemy above each
 * collider in a sphere that no wall hides. It then spawns an effect and plays a sound. The timer
 * coroutine is started by name on enable and stopped by name on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletGrenade : Bullet
{
    [Space(6)]
    [Header("Water bullet properties: ")]
    public float lifeTime = 3f;
    public float explosionRadius = 5f;
    public ParticleSystem explosionFX;
    public AudioClip explosionSFX;
    public LayerMask enemyMask;

    protected override void OnEnable()
    {
        base.OnEnable();
        // Starting the coroutine by its string name is what lets StopCoroutine with the same name
        // end it.
        StartCoroutine("LifeAsync");
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        StopCoroutine("LifeAsync");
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

            Explode();
        }
    }

    void Explode()
    {
        Stop();
        StopCoroutine("LifeAsync");

        Collider[] others = Physics.OverlapSphere(transform.position, explosionRadius, enemyMask.value);

        for (int i = 0; i < others.Length; i++)
        {
            Enemy enemy = others[i].GetComponentInParent<Enemy>();

            if (enemy == null)
                continue;

            Vector3 enemyPos = enemy.transform.position;
            // Flattening the enemy position to the grenade's height makes the wall ray level, so
            // height differences do not affect the check.
            enemyPos.y = transform.position.y;

            Vector3 dir = (enemyPos - transform.position).normalized;
            float dist = Vector3.Distance(transform.position, enemyPos);

            if (IsWallThere(dir, dist))
                continue;

            enemy.Hit(properties.damage, properties.type);
            SaveMeSystemWork();
        }

        Transform fx = Instantiate(explosionFX).transform;
        fx.position = transform.position;
        SFXManager.PlaySFX(explosionSFX);
    }

    IEnumerator LifeAsync()
    {
        // If nothing is touched within lifeTime seconds (3 by default), the grenade explodes where
        // it is.
        yield return new WaitForSeconds(lifeTime);
        Explode();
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
