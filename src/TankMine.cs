/*
 * Thrown mine that stays inert while moving and starts its fuse on the first player contact once
 * landed. On explosion it damages each collider on playerMask tagged Player or Enemy, unless a
 * wallMask object lies on the flat line from the mine to that target. It then spawns the particle
 * effect and destroys itself. The Rigidbody and Transform are cached in Awake, so Fly needs Awake
 * to have run first.
 */
using UnityEngine;

/// <summary>
/// Boss mine: launched by Fly, counts as landed once its speed drops below 0.1, then arms when the
/// player is in its trigger and explodes after activateDuration.
/// </summary>
public class TankMine : MonoBehaviour
{
    public int damage = 2;

    public float minPower;
    public float maxPower;

    [Space(6)]
    public bool playOnAwake;
    /// <summary>
    /// Seconds between arming and the explosion, passed to Invoke.
    /// </summary>
    public float activateDuration;

    public Animator anim;

    public float explosionRadius;

    public LayerMask playerMask;
    public LayerMask wallMask;

    [Space(6)]
    public ParticleSystem explosionFX;

    public AudioClip mineSFX;

    private Rigidbody rb;
    private Transform myTransform;

    private bool isLanded;
    /// <summary>
    /// Set on the first Activate call even when no Control is found, so a mine arms at most once.
    /// </summary>
    private bool wasActivated;

    private Control player;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        myTransform = transform;

        if (playOnAwake)
        {
            isLanded = true;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        // Contact while still flying is ignored; a landed mine arms, also under a player who was
        // already standing where it landed.
        if (!isLanded) return;

        if (other.CompareTag("Player"))
        {
            Activate(other);
        }
    }

    public void Fly(Vector3 direction)
    {
        // Forces a small upward component before converting to world space; e.g. local (1,0,0)
        // becomes (1,0.1,0), which normalizes to about (0.995,0.0995,0) before rotation.
        direction.y = 0.1f;
        direction = myTransform.TransformDirection(direction).normalized;

        float power = Random.Range(minPower, maxPower);

        rb.AddForce(direction * power, ForceMode.Impulse);

        // Cleared so that OnTriggerStay ignores contact until Update sees the mine slow down.
        isLanded = false;
    }

    private void Update()
    {
        if (isLanded) return;

        // A speed of exactly zero is skipped, so a mine at rest is not marked landed here; only a
        // speed between 0 and 0.1 counts.
        if(rb.velocity.magnitude != 0)
        {
            if(rb.velocity.magnitude < 0.1f)
            {
                isLanded = true;
            }
        }
    }

    public void Activate(Collider other)
    {
        if (wasActivated) return;

        wasActivated = true;

        player = other.GetComponentInParent<Control>();

        // Without a Control the fuse never starts, and because wasActivated is already set, later
        // contacts do not retry.
        if (player == null) return;

        // The mine's animation plays 2.4 times faster during the fuse.
        anim.speed *= 2.4f;

        SFXManager.PlaySFX(mineSFX);

        Invoke("Explode", activateDuration);
    }

    private void Explode()
    {
        Explosion();
        MakeExplosionFX();

        Destroy(gameObject);
    }

    private void Explosion()
    {
        // Only colliders on playerMask are found, so an enemy is hit only if its layer is also in
        // that mask.
        Collider[] colliders = Physics.OverlapSphere(rb.position, explosionRadius, playerMask.value);

        for (int i = 0; i < colliders.Length; i++)
        {
            if (colliders[i].CompareTag("Player"))
            {
                Control player = colliders[i].GetComponentInParent<Control>();

                if (player == null) continue;

                Vector3 playerPos = player.transform.position;
                // Flattens the target to the mine's height so the wall raycast and the distance
                // are measured horizontally.
                playerPos.y = rb.position.y;

                Vector3 dir = (playerPos - rb.position).normalized;
                float dist = Vector3.Distance(rb.position, playerPos);

                // A wallMask hit between the mine and the target spares that target.
                if (IsWallThere(dir, dist)) continue;

                player.Hit(damage);
            }
            else if (colliders[i].CompareTag("Enemy"))
            {
                Enemy enemy = colliders[i].GetComponentInParent<Enemy>();

                if (enemy == null) continue;

                Vector3 enemyPos = enemy.transform.position;
                enemyPos.y = rb.position.y;

                Vector3 dir = (enemyPos - rb.position).normalized;
                float dist = Vector3.Distance(rb.position, enemyPos);

                if (IsWallThere(dir, dist)) continue;

                enemy.Hit(damage, BulletType.Base);
                // Later colliders, players included, are still checked.
                continue;
            }
        }
    }

    private void MakeExplosionFX()
    {
        Transform t = Instantiate(explosionFX).transform;

        t.position = myTransform.position;
    }

    private bool IsWallThere(Vector3 direction, float distance)
    {
        if (Physics.Raycast(rb.position, direction, distance, wallMask.value))
        {
            return true;
        }

        return false;
    }
}
