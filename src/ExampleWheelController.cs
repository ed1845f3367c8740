/*
 * Lets the arrow keys spin a wheel rigidbody about its local X axis and passes that spin to a
 * material as a clamped motion amount.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
    /// <summary>
    /// Looks up the shader property ID once, so Update does not repeat the string lookup each
    /// frame.
    /// </summary>
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }

    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raises the angular speed limit to 100 rad/s, which matches the divisor used in Update.
        m_Rigidbody.maxAngularVelocity = 100f;
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1f * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1f * acceleration, 0, 0), ForceMode.Acceleration);
        }

        // The up arrow gives negative X spin, so forward motion reads as positive. At 100 rad/s
        // the value would be 1, but the clamp below stops it at ±0.25, which is reached at 25
        // rad/s.
        var speed = (-m_Rigidbody.angularVelocity.x / 100f);

        if (motionVectorRenderer)
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(speed, -0.25f, 0.25f));
    }
}
