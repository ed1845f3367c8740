using UnityEngine;

public class MegaBroHat : MonoBehaviour
{
    Rigidbody rb;
    public float forceFalling = 1;

    public void DoFalling()
    {
        AddPhysics();
        Unparent();
        Fall();
    }

    void AddPhysics()
    {
        rb = gameObject.AddComponent<Rigidbody>();
        // Only Z rotation stays free, so the hat spins in the side view plane.
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
        rb.isKinematic = false;
        rb.useGravity = true;
    }

    void Unparent()
    {
        transform.SetParent(null);
    }

    void Fall()
    {
        rb.AddForce(-transform.right * forceFalling);
        // The impulse torque spins it about its own forward axis, the one left free, while the
        // first force pushes it backwards.
        rb.AddTorque(transform.forward * 40, ForceMode.Impulse);
    }
}
