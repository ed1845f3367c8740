using UnityEngine;

/// <summary>
/// Scrubs a rotation animation by the aim angle and mirrors the body left or right to face the aim
/// side.
/// </summary>
public class BodyRotationAnim : MonoBehaviour
{
    public Animator animator;
    public Transform pelvis;
    public string stateName = "Rotate";
    private float value;
    private Transform body;

    private Vector3 left = Vector3.zero;
    private Vector3 right = new Vector3(0, 180, 0);

    private void Awake()
    {
        body = transform;
    }

    public void SetRotation(Vector3 localDir, Vector3 verticalDown)
    {
        if (!gameObject.activeInHierarchy)
        {
            return;
        }

        float angle = Vector3.Angle(localDir, verticalDown);
        // 0° from straight down plays frame 0 and 180° plays the last frame; for example 90° gives
        // normalized time 0.5.
        value = Mathf.Clamp(angle / 180.0f, 0, 1);
        animator.Play(stateName, 0, value);

        if(localDir.x >= 0)
        {
            // Exact float equality on the pelvis yaw; the chosen side flips depending on whether
            // the pelvis is currently at 0.
            if(pelvis.localEulerAngles.y == left.y)
            {
                RotateTo(right);
                return;
            }

            RotateTo(left);
        }
        else
        {
            if(pelvis.localEulerAngles.y == left.y)
            {
                RotateTo(left);
                return;
            }

            RotateTo(right);
        }
    }

    private void RotateTo(Vector3 side)
    {
        Vector3 angles = body.localEulerAngles;
        angles.y = side.y;
        body.localEulerAngles = angles;
    }

    public void Shot()
    {
        animator.SetTrigger("shot");
    }

    public void Hit()
    {
        animator.SetTrigger("hit");
    }
}
