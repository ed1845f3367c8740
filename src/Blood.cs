using UnityEngine;

public class Blood : MonoBehaviour {

    public float power = 2;

    private void Start() {

        Rigidbody u_rigid = GetComponent<Rigidbody>();
        // Without a Rigidbody the object gets no push and is never scheduled for destruction.
        if (u_rigid == null) return;

        u_rigid.AddForce(Vector3.up * power, ForceMode.Impulse);
        u_rigid.AddRelativeTorque(Vector3.back * Random.Range(0.5f, 1), ForceMode.Impulse);
        
        Destroy(gameObject, 2);

    }

}
