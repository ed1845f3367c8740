/*
 * Turret shooting logic on top of ShotBehavior. It fires a bullet from the muzzle straight toward
 * the target, and reports whether the target is within maxShotDistance with no wall between them.
 */
using UnityEngine;
using System;

[Serializable]
public class TurretShotBegavior : ShotBehavior
{
    [Space(6)]
    [SerializeField] private float maxShotDistance = 15;

    public override void Shot()
    {
        EnemyBullet bullet = CreateBullet();

        Vector3 dir = (target.position - muzzle.position).normalized;

        bullet.Shot(dir, muzzle.position);
    }

    public bool SeePlayer(LayerMask wallMask)
    {
        if (target == null) return false;

        Vector3 vector = target.position - muzzle.position;

        if (vector.magnitude > maxShotDistance) return false;

        // The muzzle-to-target vector and its length go to Directions.IsWallThere; with the
        // default 15, a target 16 units away is rejected before any wall check.
        return !Directions.IsWallThere(muzzle.position, vector, vector.magnitude, wallMask);
    }
}
