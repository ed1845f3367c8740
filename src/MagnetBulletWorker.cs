/*
 * Pulls a rigidbody toward a target at a fixed speed each physics step, but only after
 * SetActive(true) has enabled it and Setup has given it a target. Disabling the object clears
 * both.
 */
using UnityEngine;

public class MagnetBulletWorker : MonoBehaviour
{
    Transform target;
    Rigidbody rb;

    public float speed = 2f;
    bool react;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void OnDisable()
    {
        target = null;
        SetActive(false);
    }

    public void Setup(Transform _target)
    {
        if (!react)
            return;

        // The first target sticks; later Setup calls are ignored until OnDisable clears it.
        if (target != null)
            return;

        target = _target;
    }

    void FixedUpdate()
    {
        if (!react)
            return;

        if (target == null)
            return;

        Vector3 dir = (target.position - rb.position).normalized;
        Vector3 newPos = rb.position + dir * speed * Time.fixedDeltaTime;
        rb.MovePosition(newPos);
    }

    public void SetActive(bool state)
    {
        react = state;
    }

}
