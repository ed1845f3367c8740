/*
 * Drives the player body. InputControl turns axis input into Rigidbody velocity, caps it at a
 * booster-scaled speed, and sets the pelvis walk state and facing. Teleport hides the body for
 * tpDuration, moves it a raycast-limited distance and then waits out tpCooldown. MakeMeTunnel
 * carries the body along a tunnel spline between two doors and raises the start and done events.
 * Lifes and armor are static and shared by every instance. Hit drains armor before lifes and hands
 * zero lifes to the DeathManager required on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(DeathManager))]
public class Control : MonoBehaviour
{

  /// <summary>
  /// True while the kept instance exists; it is set in Awake and cleared only when that same
  /// instance is destroyed.
  /// </summary>
  public static bool isInitialized;

  #region INPUT properties

  public Transform tBase;
  public float speed = 1f;
  public float acceleration = 0.01f;
  public float friction = 0.4f;

  #endregion

  [Space(6)]
  public HandGun gun;
  public Transform cameraTarget;

  [Space(6)]
  [Header("Teleport properties:")]
  public LayerMask wallMask;
  public float tpDuration;
  public float tpDistance;
  public float tpCooldown;

  [Space(6)]
  [Header("Animation properties")]
  public PelvisRotationAnim pelvisRotation;
  public BodyRotationAnim bodyAnimator;

  [Space(6)]
  public AudioClip tpTunnelSFX;
  public AudioClip hitSFX;
  public AudioClip deathSFX;

  [Space(10)]

  public bool godMode;

  public bool isDebug;
  public static event System.Action<Door> plStartTunnel;
  public static event System.Action<Door> plDoneTunnel;

  public static Control instance = null;

  Rigidbody rb;
  Transform myTransform;

  const int stop = 0;
  const int right = 1;
  const int left = 2;
  const int vertical = 3;

  float h;
  float v;
  float curTPDistance;

  Coroutine routine;
  DeathManager deathManager;

  /// <summary>
  /// These are static, so they outlive scene loads and are shared by every Control; only this class
  /// can write them.
  /// </summary>
  public static int lifes { get; private set; }
  public static int armor { get; private set; }

  float clothesBoostMultiple;

  void Awake()
  {
    // A second Control removes only its component, not its GameObject, and returns before caching
    // anything.
    if (instance)
    {
      Destroy(this);
      return;
    }

    instance = this;

    rb = GetComponent<Rigidbody>();
    deathManager = GetComponent<DeathManager>();
    myTransform = transform;
    isInitialized = true;
  }

  void OnDestroy()
  {
    // Only the kept instance clears isInitialized, so destroying a duplicate leaves it true.
    if (instance != this) { return; }
    isInitialized = false;
  }

  public static bool MaximumLifes()
  {
    // This is an exact equality test, so a value above the maximum does not count as maximum.
    return lifes == BoosterManager.GetMaxLifes();
  }

  public static bool MaximumArmor()
  {
    return armor == BoosterManager.GetMaxArmor();
  }

  void Start()
  {
    StartLive();
    // This is the clothes speed factor; for example, an increaseStepSpeed of 0.2 gives 1.2. It is
    // read once here, so later changes to the step are not picked up.
    clothesBoostMultiple = 1f + BoosterManager.instance.increaseStepSpeed;
  }

  public void StartLive()
  {
    // Outside the scene named game, lifes and armor are refilled to the booster maxima; inside it,
    // the static values carried in are kept.
    if (SceneManager.GetActiveScene().name != "game")
    {
      ResetLifes();
    }
  }

  public static void ResetLifes()
  {
    lifes = BoosterManager.GetMaxLifes();
    armor = BoosterManager.GetMaxArmor();
  }

  public void InputControl(float horizontal, float vertical)
  {

    // Input is ignored while teleporting (body hidden) and while inside a tunnel.
    if (!tBase.gameObject.activeInHierarchy || tunneled) { return; }

    // Zero input stops the body at once, and the acceleration below then adds nothing because the
    // normalized zero vector is zero.
    if (horizontal == 0 && vertical == 0)
    {
      rb.velocity = Vector3.zero;
    }

    // While SaveMeSystem is active the walk animation is stopped even when there is input.
    if ((horizontal.Equals(0) && vertical.Equals(0)) || SaveMeSystem.isActive)
    {
      pelvisRotation.Stop();
    }
    else
    {
      pelvisRotation.Walk();
    }

    if (!SaveMeSystem.isActive)
    {

      Vector3 direction = new Vector3(horizontal, 0, vertical);
      direction.x = ClampDirectionValue(horizontal);
      direction.z = ClampDirectionValue(vertical);

      // Each call adds acceleration toward the input direction, and the speed is then capped. With
      // speed 1, speedMultiple 1.5 and a clothes factor of 1.2, the cap is 1.8.
      rb.velocity += direction.normalized * acceleration;
      float newSpeed = BoosterManager.clothes_speedBooster ? speed * BoosterManager.speedMultiple * clothesBoostMultiple : speed * BoosterManager.speedMultiple;
      if (rb.velocity.magnitude > newSpeed)
      {
        rb.velocity = rb.velocity.normalized * newSpeed;
      }
      Rotate(direction);
    }
  }

  /// <summary>
  /// Passes the value through unchanged, so input is not clamped here.
  /// </summary>
  float ClampDirectionValue(float value)
  {
    return value;
  }

  public void MakeMeTunnel(Tunnel tunnel, Door entryDoor)
  {

    // Setting tunneled first blocks InputControl, and turning gravity off leaves the coroutine as
    // the only thing placing the body.
    tunneled = true;
    rb.useGravity = false;
    if (plStartTunnel != null) { plStartTunnel(entryDoor); }
    StartCoroutine(moveInTunnel(tunnel, entryDoor));

    SFXManager.PlaySFX(tpTunnelSFX);
  }

  IEnumerator moveInTunnel(Tunnel tunnel, Door entryDoor)
  {

    // Duration is length divided by 25, so a tunnel of length 50 takes 2 seconds. Entering at
    // door1 walks the spline from 0 to 1; otherwise it walks from 1 back to 0.
    Door otherDoor = tunnel.getOtherDoor(entryDoor);
    otherDoor.OwnerRoom.lightUp();
    bool forward = tunnel.door1 == entryDoor;
    float distance = tunnel.Length;
    float duration = distance / 25f;
    float t = 0;

    while (t < duration)
    {

      float percent = Mathf.Clamp01(t / duration);
      float progress = forward ? percent : 1 - percent;
      transform.position = tunnel.spline.GetPoint(progress);
      t += Time.deltaTime;
      yield return null;
    }

    // After the loop the body is snapped one unit out along the exit door's Normal and one unit
    // up. Gravity and input then return before plDoneTunnel fires and the exit room is entered.
    entryDoor.OwnerRoom.exitRoom();
    entryDoor.OwnerRoom.lightDown();
    transform.position = otherDoor.transform.position + tunnel.getOtherDoor(entryDoor).Normal * 1f + Vector3.up;
    rb.useGravity = true;
    tunneled = false;
    if (plDoneTunnel != null) { plDoneTunnel(otherDoor); }
    otherDoor.OwnerRoom.enterRoom();
  }

  void Rotate(Vector3 dir)
  {

    // No input keeps the last facing. Otherwise only the sign of x matters: negative x faces left,
    // positive x faces right, and pure z input leaves the facing as it is.
    if (dir.x.Equals(0) && dir.z.Equals(0)) { return; }

    if (dir.x < 0)
    {
      pelvisRotation.SetRotation(true);
    }
    else if (dir.x > 0)
    {
      pelvisRotation.SetRotation(false);
    }
  }

  public void Teleport()
  {

    // Runs only when no teleport is in progress or cooling down.
    if (!isAvailableTP) { return; }

    Vector3 direction = new Vector3(h, 0, v);
    float distance = GetDistance(direction);
    // The coroutine is stored so that StopTeleport can cancel it.
    routine = StartCoroutine(TeleportAsync(direction, distance));
  }

  void StopTeleport()
  {
    // Cancels the stored teleport and makes teleport available again at once.
    StopCoroutine(routine);
    routine = null;
    isAvailableTP = true;
  }

  float GetDistance(Vector3 direction)
  {

    RaycastHit hit;
    // The ray reaches 0.3 past tpDistance, so a wall just beyond the range sets the jump to the
    // hit distance. With tpDistance 4 and a wall at 4.2, the jump is 4.2.
    if (Physics.Raycast(myTransform.position, direction, out hit, tpDistance + 0.3f, wallMask.value))
    {
      return hit.distance;
    }
    else
    {
      return tpDistance;
    }
  }

  IEnumerator TeleportAsync(Vector3 direction, float dist)
  {

    isAvailableTP = false;

    // Hiding tBase is the teleport state that IsTeleporting and InputControl read.
    tBase.gameObject.SetActive(false);
    yield return new WaitForSeconds(tpDuration);
    myTransform.position = myTransform.position + direction.normalized * dist;
    tBase.gameObject.SetActive(true);

    yield return new WaitForSeconds(tpCooldown);
    isAvailableTP = true;
  }

  public bool IsTeleporting()
  {
    return !tBase.gameObject.activeInHierarchy;
  }

  bool isAvailableTP = false;

  public bool IsTunneled { get { return tunneled; } }
  bool tunneled = false;

  /// <summary>
  /// Armor absorbs damage first. For example, with armor 2, lifes 3 and damage 4, armor drops to 0
  /// and the remaining 2 leave lifes at 1. Damage at or above the remaining lifes kills.
  /// </summary>
  public void Hit(int damage)
  {

    // While SaveMeSystem is active, hits are ignored entirely.
    if (SaveMeSystem.isActive) { return; }

    // godMode plays the hit feedback but changes neither armor nor lifes.
    if (godMode)
    {
      PlayHit();
      return;
    }

    if (damage <= armor)
    {
      armor -= damage;
      PlayHit();
      return;
    }
    else 
    {
      damage -= armor;
      armor = 0;
    }

    if (damage < lifes)
    {
      lifes -= damage;
      PlayHit();
    }
    else
    {
      lifes = 0;
      deathManager.Death();
      SFXManager.PlaySFX(deathSFX);
    }
  }

  void PlayHit()
  {
    bodyAnimator.Hit();
    SFXManager.PlaySFX(hitSFX);
  }

  public void Rebirth()
  {
    // Restores 2 lifes, capped by RepairLife, before the body objects are reactivated.
    RepairLife(2);

    deathManager.Rebirth();
    SaveMeSystem.instance.SetActive(false);
    Log("Rebirth with SaveMe system;");
  }

  public void RepairLife(int value)
  {
    lifes += value;
    // Capped at availableLifes; for example, lifes 1, value 2 and a cap of 2 give 2.
    lifes = Mathf.Min(lifes, BoosterManager.availableLifes);

    Log("Lifes repaired: " + lifes + " (" + value + ")");
  }

  public void RepairArmor(int value)
  {

    armor += value;

    Debug.Log("Try to repair armor: " + value);

    armor = Mathf.Min(armor, BoosterManager.availableArmor);

    Log("Armor repaired: " + armor + " ("+value+")");
  }

  public void ResetLifeProperties()
  {
    // Uses the available values, not the GetMaxLifes and GetMaxArmor that ResetLifes uses.
    lifes = BoosterManager.availableLifes;
    armor = BoosterManager.availableArmor;
  }

  void Log(string line)
  {
    // Produces output only when isDebug is set.
    if (isDebug) { Debug.Log(line); }
  }
}
