/*
 * Moves an enemy's bullet straight along its forward axis each physics step and destroys it once
 * the distance travelled passes its range. Shot places and aims it and restarts the distance
 * count. On its first trigger contact the bullet destroys itself and, if the contact is tagged
 * Player, damages the Control found above it.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    [Space(6)]
    public float speed;
    public float distance;
    public int damage;

    Rigidbody rb;
    Transform myTransform;

    float curDistance;
    Vector3 dir;

    bool isUsed;

    public virtual void Awake()
    {
        rb = GetComponent<Rigidbody>();
        Initialize();
    }

    void Initialize()
    {
        myTransform = transform;
        curDistance = 0;
    }

    public void Shot(Vector3 direction, Vector3 position)
    {
        myTransform.position = position;
        curDistance = 0;
        myTransform.forward = direction.normalized;
    }

    void FixedUpdate()
    {
        Move();
        CheckStop();
    }

    void Move()
    {
        Vector3 newPos = rb.position + myTransform.forward * speed * Time.fixedDeltaTime;
        // The distance grows by speed times the fixed step each step. With speed 10 and a 0.02
        // step, that is 0.2 per step.
        curDistance += Vector3.Distance(rb.position, newPos);
        rb.MovePosition(newPos);
    }

    void CheckStop()
    {
        if (curDistance > distance)
        {
            Destroy(gameObject);
        }
    }

    #region Collision

    public virtual void OnTriggerEnter(Collider other)
    {
        if (isUsed)
            return;

        isUsed = true;
        // Destroy takes effect at the end of the frame, so the player check below still runs.
        // isUsed stops a second trigger in the same step from repeating it.
        Destroy(gameObject);

        if (other.CompareTag("Player"))
        {
            Control player = other.GetComponentInParent<Control>();
            if (player == null)
                return;

            player.Hit(damage);
        }

    }

    #endregion Collision
    
}
