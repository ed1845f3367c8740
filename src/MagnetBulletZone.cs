/*
 * Sizes a sphere trigger from booster multipliers and recomputes it whenever the magnet range or
 * the weapon boosters change. On every physics step, anything inside that carries a
 * MagnetBulletWorker or KillRewardPickUp is set up with this object's parent transform. Only one
 * instance is kept.
 */
using UnityEngine;

public class MagnetBulletZone : MonoBehaviour
{

  [Space(8)]
  public bool isDebug;

  public float radius = 3f;
  SphereCollider myCollider;

  public static MagnetBulletZone instance = null;

  private void Awake()
  {
    if (instance)
    {
      Destroy(this);
      return;
    }

    instance = this;

    myCollider = GetComponent<SphereCollider>();

    BoosterManager.OnMagnetRangeChanged += UpdateRadius;
    WeaponBoosters.OnWeaponBoosterChanged += UpdateRadius;
  }

  private void Start() 
  {
    UpdateRadius();  
  }

  private void OnDestroy()
  {
    BoosterManager.OnMagnetRangeChanged -= UpdateRadius;
    WeaponBoosters.OnWeaponBoosterChanged -= UpdateRadius;
  }

  public void UpdateRadius()
  {

    // Without a BoosterManager the radius stays unchanged; Start retries once.
    if(BoosterManager.instance == null) { return; }

    // For example, radius 3, booster 1.5 and weapon 1.2 give 5.4, and a clothes step of 0.1 makes
    // 5.94. The result is then capped at radius plus maxDifferenceMagnetRange, for example 3 + 2 =
    // 5.
    float result = radius * BoosterManager.magnetRangeMultiple * WeaponBoosters.magnetRangeMultiple;

    if(BoosterManager.clothes_magnetRangeBooster)
    {
      result *= 1 + BoosterManager.instance.increaseStepMagnetRange;
    }

    result = Mathf.Min(result, BoosterManager.instance.maxDifferenceMagnetRange + radius);
    myCollider.radius = result;

    Logger.Log(isDebug, "Radius total: " + result + ", booster: " + BoosterManager.magnetRangeMultiple + ", weapon boost: " + WeaponBoosters.magnetRangeMultiple + ", clothes booster: "+BoosterManager.clothes_magnetRangeBooster);
  }

  void OnTriggerStay(Collider other)
  {

    MagnetBulletWorker worker = other.GetComponent<MagnetBulletWorker>();
    if (worker != null)
    {
      worker.Setup(transform.parent);
    }
    else
    {
      // Searches parents here, so a pickup's child collider is enough to find it.
      KillRewardPickUp killReward = other.GetComponentInParent<KillRewardPickUp>();
      if (killReward != null)
      {
        killReward.Setup(transform.parent);
      }
    }
  }
}
