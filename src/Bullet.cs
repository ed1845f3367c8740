/*
 * Drives a reusable projectile: while shooting it moves forward kinematically each physics step,
 * stays clamped inside the active room's bounds, and turns off walls found by a sphere cast ahead
 * of it. Once it passes properties.distance, or hits a wall when it is not a ricochet bullet, Stop
 * hands it to physics so it drops. Stop also enables magnet pickup and raises OnBulletStopped. A
 * resting bullet only watches for falling below the floor. Awake subscribes to the static tunnel
 * events of Control and OnDestroy removes those subscriptions, so a player entering a tunnel
 * freezes any active bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {

    public LayerMask wallMask;

    [Space(6f)]
    public float speed;
    [Range(0, 1)] public float forcePower = 0.25f;
    [Space(6f)]
    public BulletPropertiesScrOb properties;

    [Space(6f)]
    public GameObject ricochetFX;
    public GameObject hitFX;
    public GameObject idleFX;

    [Space(6f)]
    public AudioClip shotSFX;
    public AudioClip ricochetSFX;

    [Space(6f)]
    public bool isDebug;

    /// <summary>
    /// While the bullet flies, its rotation and height are frozen so it stays on its plane;
    /// fallConstraints frees the Y position so the stopped bullet can drop.
    /// </summary>
    private RigidbodyConstraints startConstraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezePositionY;
    private RigidbodyConstraints fallConstraints = RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ | RigidbodyConstraints.FreezeRotationX;

    private Rigidbody rb;
    private Transform myTransform;
    private MagnetBulletWorker magnetWorker;

    private Animator anim;

    /// <summary>
    /// Path length since the last Shot or Stop, measured before room clamping.
    /// </summary>
    private float distance;
    private Vector3 dir;

    private Ray ray;
    private RaycastHit hit;

    private Room curRoom;
    /// <summary>
    /// Computed in OnEnable and used only while curRoom is non-null.
    /// </summary>
    private Vector3 topRightBorder;
    private Vector3 bottomLeftBorder;

    private float stepDistance;
    /// <summary>
    /// Records the room where the bullet came to rest, when GameManager is initialized.
    /// </summary>
    private Room stoppedRoom;

    [HideInInspector] public bool isShooting;    

    public delegate void BulletStop();
    public event BulletStop OnBulletStopped;

    #region BULLET_BEHAVIOR

    private void Awake() {

        Initialize();

        // These static events hold the bullet until OnDestroy removes it; without that removal
        // they would keep calling a destroyed bullet.
        Control.plStartTunnel += onPlayerStartTunnel;
        Control.plDoneTunnel += onPlayerDoneTunnel;

    }

    private void Initialize() {

        rb = GetComponent<Rigidbody>();
        magnetWorker = GetComponent<MagnetBulletWorker>();
        myTransform = transform;
        distance = 0;
        anim = GetComponent<Animator>();

    }

    /// <summary>
    /// Activating the object first runs OnEnable, which captures the current room bounds. The
    /// bullet is then made kinematic so that Move alone places it.
    /// </summary>
    public virtual void Shot(Vector3 direction) {

        gameObject.SetActive(true);

        distance = 0;
        myTransform.forward = direction.normalized;

        rb.constraints = startConstraints;
        rb.isKinematic = true;

        isShooting = true;

        SFXManager.PlaySFX(shotSFX);

    }

    private void FixedUpdate() {


        // A resting bullet only checks whether it has fallen out of the level.
        if(!isShooting) {
            CheckFloor();
            return;
        }

        // Move runs before CheckStop, so the step that crosses the range limit stops the bullet in
        // the same tick.
        Move();
        CheckStop();
        // A bullet stopped by its range this step casts no more.
        if (isShooting) ShotRay();

    }

    void CheckFloor() {
        // Hides a fallen bullet instead of destroying it, so Shot can reuse it.
        if(rb.position.y < -1f) {
            gameObject.SetActive(false);
        }
    }

    private void Move() {

        // At a speed of 10 with a fixed step of 0.02 the bullet advances 0.2 per tick; distance
        // grows by 0.2 even when clamping shortens the real move.
        Vector3 newPosition = rb.position + (myTransform.forward * speed * Time.fixedDeltaTime);
        distance += Vector3.Distance(rb.position, newPosition);

        // Если мы на данный момент не в коридоре.
        if(curRoom != null) {
            newPosition.x = Mathf.Clamp(newPosition.x, bottomLeftBorder.x, topRightBorder.x);
            newPosition.z = Mathf.Clamp(newPosition.z, bottomLeftBorder.z, topRightBorder.z);
        }

        rb.MovePosition(newPosition);

    }

    private void CheckStop() {

        if(distance > properties.distance) {
            Stop();
        }

    }

    public void Stop() {

        rb.isKinematic = false;

        rb.velocity = Vector3.zero;

        // With the default forcePower the impulse is a quarter of speed, for example 10 × 0.25 =
        // 2.5, along the current forward direction.
        rb.AddForce(myTransform.forward * speed * forcePower, ForceMode.Impulse);

        rb.constraints = fallConstraints;

        distance = 0;
        isShooting = false;

        magnetWorker.SetActive(true);

        if(GameManager.isInitialized) {
            stoppedRoom = GameManager.instance.currentRoom;
        }

        if(OnBulletStopped != null) {
            OnBulletStopped();
        }

        anim.SetBool("idle", true);
        idleFX.SetActive(true);

        if (SaveMeSystem.shotWasDone) {
            // Invoke finds the method by this string, so renaming ReallyLose breaks the delayed
            // game over.
            Invoke("ReallyLose", 1.0f);
        }

    }

    void ReallyLose() {
        SaveMeSystem.instance.SetActive(false);
        GameOverPopUp.inst.open();
    }

    private void ShotRay() {

        ray = new Ray(myTransform.position, myTransform.forward);

        // Looks one step's travel plus 0.1 ahead with a sphere of radius 0.5, so a wall is found
        // before the next Move reaches it.
        if (Physics.SphereCast(ray, 0.5f, out hit, Time.fixedDeltaTime * speed + 0.1f, wallMask.value)) {
            Ricochet(hit.point, hit.normal);
        }

    }

    private void Ricochet(Vector3 hitPoint, Vector3 hitNormal) {

        MakeRicochetFX(hitPoint);

        Vector3 reflected = Vector3.Reflect(ray.direction, hitNormal);

        // Converts the reflected XZ direction into a Y angle in degrees: a reflection along +x
        // gives 90 - 0 = 90, which faces +x, and one along +z gives 90 - 90 = 0, which faces +z.
        float rot = 90 - (Mathf.Atan2(reflected.z, reflected.x) * Mathf.Rad2Deg);

        myTransform.eulerAngles = new Vector3(0, rot, 0);

        // A non-ricochet bullet is still turned first, so the impulse from Stop pushes it away
        // from the wall.
        if (!properties.isRicochet) {
            Stop();
        }

    }

    private void MakeRicochetFX(Vector3 posFX) {

        if (ricochetFX == null) return;

        Transform fx = Instantiate(ricochetFX).transform;
        fx.position = posFX;

        SFXManager.PlaySFX(ricochetSFX);
    }

    /// <summary>
    /// Only colliders tagged Enemy produce the hit effect, and Rebirth happens only while
    /// SaveMeSystem is active.
    /// </summary>
    public virtual void OnTriggerEnter(Collider other) {

        if (!other.CompareTag("Enemy")) return;

        MakeHitFX(other.transform.position);

        SaveMeSystemWork();

    }

    public void MakeHitFX(Vector3 posFX) {

        if (hitFX == null) return;
        
        Transform fx = Instantiate(hitFX).transform;
        fx.position = posFX;

    }

    protected void SaveMeSystemWork() {

        if (!SaveMeSystem.isActive) return;

        Control.instance.Rebirth();

    }

    #endregion BULLET_BEHAVIOR

    public void Log(string line) {
        if(isDebug) {
            Debug.Log(line);
        }
    }

    #region INIT_AND_DESTROY

    /// <summary>
    /// Recomputes the bounds on every enable. For a room at (10, 0, 10) with a 12×12 template the
    /// centre is (9.5, 0, 9.5) and the inset size is 10.4, so x and z range from 4.3 to 14.7.
    /// </summary>
    protected virtual void OnEnable() {

        LogAboutBoosters();

        curRoom = Room.activeRoom;

        if (curRoom == null) return;

        Vector3 roomCoord = curRoom.transform.position - new Vector3(1, 0, 1) * 0.5f;

        Vector3 templateSize = curRoom.TemplateSize;        
        templateSize.x -= 1.6f;
        templateSize.z -= 1.6f;

        bottomLeftBorder = roomCoord + new Vector3(-(templateSize.x / 2f), 0, -(templateSize.z / 2f));
        topRightBorder = roomCoord + new Vector3(templateSize.x / 2f, 0, templateSize.z / 2f);

    }

    private void LogAboutBoosters() {

        if (!isDebug) return;

        float dist = properties.distance;
        float autoAim = WeaponBoosters.autoAimMultiple;

        Logger.Log(isDebug, "Total bullet distance: " + dist + ", weapon booster: " + autoAim);
    }

    protected virtual void OnDestroy() {

        Control.plStartTunnel -= onPlayerStartTunnel;
        Control.plDoneTunnel -= onPlayerDoneTunnel;

    }

    /// <summary>
    /// Clears the idle look, so a bullet reused by Shot starts without it.
    /// </summary>
    protected virtual void OnDisable() {

        anim.SetBool("idle", false);
        idleFX.SetActive(false);

    }

    #endregion INIT_AND_DESTROY

    #region EVENT_LISTENERS

    private void onPlayerStartTunnel(Door fromDoor) {
        // Inactive bullets ignore the tunnel; a resting one is not stopped again.
        if (!gameObject.activeInHierarchy) return;

        if (isShooting) Stop();

        // Replaces the fall constraints Stop set, holding the bullet fully still during the
        // transition.
        rb.constraints = RigidbodyConstraints.FreezeAll;
    }

    private void onPlayerDoneTunnel(Door toDoor) {

    }

    #endregion EVENT_LISTENERS

}
