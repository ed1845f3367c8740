/*
 * Boss projectile type that adds nothing to EnemyBullet, so it behaves as one.
 */
using UnityEngine;

public class MegaBroBullet : EnemyBullet
{

}
