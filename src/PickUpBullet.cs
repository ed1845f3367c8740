/*
 * Allows a bullet to be picked up only while it is not flying.
 */
using UnityEngine;

public class PickUpBullet : PickUpItem
{
    public Bullet bullet;

    public override void PickUp()
    {
        if (!bullet.isShooting)
            base.PickUp();
    }
}
