using UnityEngine;

/// <summary>
/// Pooled bullet that moves itself kinematically each physics step, turns off walls by raycast, and
/// returns to its original parent when its range is used up.
/// </summary>
public class SmallBullet : MonoBehaviour
{
    public LayerMask wallMask;

    [Space(6)]
    public float speed;
    public float distance;
    public int damage;

    [Space(6)]
    public GameObject ricochetFX;
    public GameObject hitFX;
    [Space(6)]
    public bool useFX;
    public GameObject explosionFX;
    [Space(6)]
    public bool explode;
    public float explosionRadius;
    public LayerMask enemyMask;
    [Space(6)]
    public AudioClip ricochetSFX;

    private Rigidbody rb;
    private Transform myTransform;
    private float curDistance;
    private Vector3 dir;
    private Ray ray;
    private RaycastHit hit;
    private Transform originParent;
    private BulletType type;
    [HideInInspector]
    public bool isShooting;

    private void Awake ()
    {
        rb = GetComponent<Rigidbody> ();
        Initialize ();
    }

    private void Initialize ()
    {
        myTransform = transform;
        curDistance = 0.0f;
        originParent = myTransform.parent;
    }

    public void Shot (Vector3 direction, Vector3 position, BulletType _type)
    {
        // Unparents first so the pooled parent's movement does not drag the bullet in flight; Stop
        // puts it back under originParent.
        myTransform.SetParent (null);
        myTransform.position = position;

        gameObject.SetActive (true);
        curDistance = 0.0f;
        myTransform.forward = direction.normalized;
        type = _type;
        isShooting = true;
        // Kinematic so MovePosition drives it and physics forces do not push it off course.
        rb.isKinematic = true;
    }

    private void FixedUpdate ()
    {
        if (!isShooting) {
            return;
        }
        Move ();
        // Range is checked after moving, so the bullet can overshoot distance by at most one step
        // of speed * fixedDeltaTime.
        CheckStop ();
        ShotRay ();
    }

    private void Move ()
    {
        Vector3 target = rb.position + (myTransform.forward * speed * Time.fixedDeltaTime);
        curDistance += Vector3.Distance (rb.position, target);
        rb.MovePosition (target);
    }

    private void CheckStop ()
    {
        if (curDistance > distance) {
            Stop ();
        }
    }

    public void Stop ()
    {
        curDistance = 0.0f;
        isShooting = false;
        myTransform.SetParent (originParent);
        gameObject.SetActive (false);
    }

    private void ShotRay ()
    {
        ray = new Ray (myTransform.position, myTransform.forward);
        // Looks one step ahead plus 0.1 so a wall is found before the next MovePosition passes
        // through it.
        if (Physics.Raycast (ray, out hit, Time.fixedDeltaTime * speed + 0.1f, wallMask.value)) {
            Vector3 reflected = Vector3.Reflect (ray.direction, hit.normal);
            // Turns the reflected XZ direction into a Y rotation; for example a reflection along
            // +x gives atan2 of 0, so the angle is 90, which faces +x.
            float angle = 90 - Mathf.Atan2 (reflected.z, reflected.x) * Mathf.Rad2Deg;

            myTransform.eulerAngles = new Vector3 (0, angle, 0);
            MakeRicochetFX (hit.point);
        }
    }

    public virtual void OnTriggerEnter (Collider other)
    {
        if (!isShooting) {
            return;
        }

        // Explosive bullets blow up on the first trigger contact, walls included, skip the tag
        // check and stop.
        if (!explode) {
            if (other.CompareTag ("Enemy")) {
                Enemy myEnemy = other.GetComponentInParent<Enemy> ();

                if (myEnemy == null) {
                    return;
                }

                if (myEnemy.isDead) {
                    return;
                }

                myEnemy.Hit (damage, type);
                MakeHitFX (other.transform.position);
            }
        } else {
            Explode ();
            Stop ();
        }
    }

    private void Explode ()
    {
        Collider[] hits = Physics.OverlapSphere (transform.position, explosionRadius, enemyMask.value);
        for (int i = 0; i < hits.Length; i++) {
            Enemy myEnemy = hits [i].GetComponentInParent<Enemy> ();

            if (myEnemy == null) {
                continue;
            }

            Vector3 pos = myEnemy.transform.position;
            // Flattened to the bullet's height so the wall ray runs level and does not hit the
            // floor.
            pos.y = transform.position.y;
            Vector3 dir = (pos - transform.position).normalized;
            float dist = Vector3.Distance (transform.position, pos);

            // Enemies inside the radius but behind a wall take no blast damage.
            if (IsWallThere (dir, dist)) {
                continue;
            }

            myEnemy.Hit (damage, type);
        }

        Transform fx = Instantiate (explosionFX).transform;
        fx.position = transform.position;
    }

    private void MakeRicochetFX (Vector3 posFX)
    {
        if (ricochetFX == null) {
            return;
        }

        Transform fx = Instantiate (ricochetFX).transform;
        fx.position = posFX;
        SFXManager.PlaySFX (ricochetSFX);
    }

    private void MakeHitFX (Vector3 posFX)
    {
        if (hitFX == null) {
            return;
        }

        Transform fx = Instantiate (hitFX).transform;
        fx.position = posFX;
    }

    private bool IsWallThere (Vector3 _direction, float _distance)
    {
        bool hitTrue = Physics.Raycast (transform.position, _direction, _distance, wallMask.value);

        if (hitTrue) {
            return true;
        }

        return false;
    }
}
