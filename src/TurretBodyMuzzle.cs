/*
 * Aims the body muzzle at the target in the horizontal plane by mapping world x/z onto the
 * muzzle's local x/y, then mirroring it for targets on the left.
 */
using UnityEngine;

public class TurretBodyMuzzle : TurretMuzzle
{
    public TurretBodyMuzzle(Transform _muzzle, TurretAnimator _animator) : base(_muzzle, _animator)
    {

    }

    protected override void Rotate()
    {
        Vector3 direction = (target.position - muzzle.position).normalized;
        direction.y = 0;

        // World z acts as the muzzle's up axis. For a target on the left the muzzle flips 180
        // degrees around y and its z angle becomes 168 minus the angle; otherwise z is raised by
        // 12. E.g. z of 30 on the right becomes 42, and z of 150 on the left becomes 18.
        muzzle.right = new Vector3(direction.x, direction.z, 0);

        Vector3 angle = muzzle.localEulerAngles;

        angle.x = 0;

        if(direction.x < 0)
        {
            angle.y = 180;
            angle.z = 168 - angle.z;
        }
        else
        {
            angle.y = 0;
            angle.z += 12;
        }

        muzzle.localEulerAngles = angle;
    }
}
