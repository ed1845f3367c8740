/*
 * Forwards trigger contacts to the owning Enemy. Ricochet-layer colliders start its obstacle
 * collision. When damageToPlayer is set, a Player-layer collider with a Control among its parents
 * is hit.
 */
using UnityEngine;

public class HitBoxEnemy : MonoBehaviour
{

  public Enemy baseEnemy;
  public bool damageToPlayer;

  private void OnTriggerEnter(Collider other)
  {

    int layer = other.gameObject.layer;

    if (layer == LayerMask.NameToLayer("RicochetElement"))
    {
      baseEnemy.StartCollisionObstacles();
    }

    if (damageToPlayer && layer == LayerMask.NameToLayer("Player"))
    {
      Control ctrl = other.GetComponentInParent<Control>();
      if (ctrl != null)
      {
        baseEnemy.HitPlayer(ctrl);
      }
    }
  }
}
