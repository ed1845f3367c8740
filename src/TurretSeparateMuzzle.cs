/*
 * Muzzle variant that points its right axis straight at the target, flattened to the horizontal
 * plane.
 */
using UnityEngine;

public class TurretSeparateMuzzle : TurretMuzzle
{
    public TurretSeparateMuzzle(Transform _muzzle, TurretAnimator _animator) : base(_muzzle, _animator)
    {
        
    }

    protected override void Rotate()
    {
        Vector3 direction = (target.position - muzzle.position).normalized;
        direction.y = 0;

        muzzle.right = direction;
    }
}
