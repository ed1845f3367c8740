/*
 * Gives a spawned object an upward impulse and a random local spin, then destroys it after two
 * seconds; without a Rigidbody it does neither.
 */
using UnityEngine;

public class Blood : MonoBehaviour {

    public float power = 2;

    private void Start() {

        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb == null) return;

        rb.AddForce(Vector3.up * power, ForceMode.Impulse);
        rb.AddRelativeTorque(Vector3.back * Random.Range(0.5f, 1), ForceMode.Impulse);
        
        Destroy(gameObject, 2);

    }

}
