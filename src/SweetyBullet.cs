/*
 * Adds nothing to EnemyBullet; it exists as a separate bullet type.
 */
using UnityEngine;

public class SweetyBullet : EnemyBullet
{
	
}
