/*
 * Adds nothing to EnemyBullet and serves as a separate type for slowboat bullets.
 */
using UnityEngine;

public class SlowboatBullet : EnemyBullet {
}
