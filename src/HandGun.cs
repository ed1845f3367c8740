/*
 * Turns input into aim for the gun and the body. The muzzle points at the nearest auto-aim target,
 * or else along the input direction moved from the screen plane onto the ground plane. The body's
 * right axis turns the same way. oldX remembers the last non-zero horizontal input, so with no
 * input both keep facing left or right. Auto-aim applies only with non-web control, and the body
 * also skips it while SaveMeSystem is active.
 */
using UnityEngine;

public class HandGun : MonoBehaviour
{
    public Transform separateMuzzle;
    public BodyRotationAnim bodyRotation;
    public AutoAimZone aim;

    private Transform myTransform;

    private float oldX;

    private void Awake()
    {
        myTransform = transform;
    }

    public void InputControlGun(float horizontal, float vertical)
    {
        // Input lives in the XY plane; for example, (1,1) normalises to about (0.71, 0.71, 0).
        Vector3 dir = new Vector3(horizontal, vertical, 0);
        dir = dir.normalized;

        RotateMuzzle(dir);
        RotateBody(dir);

        // Zero horizontal input keeps the previous facing; oldX starts at 0, which counts as
        // facing right.
        if (horizontal != 0)
        {
            oldX = horizontal;
        }
    }

    void RotateBody(Vector3 dir)
    {
        Vector3 aimDir = Vector3.zero;

        if (InputControl.instance.controlType != ControlType.Web || SaveMeSystem.isActive)
        {
            if (!SaveMeSystem.isActive)
            {
                aimDir = aim.GetNearDirection();
                aimDir.y = 0f;
            }

            if (aimDir == Vector3.zero)
            {
                RotateBodyStandard(dir);
            }
            else
            {
                RotateBodyToAim(aimDir);
            }
        }
        else
        {
            RotateBodyStandard(dir);
        }

        // Receives the final right axis from whichever branch ran.
        bodyRotation.SetRotation(myTransform.right, Vector3.down);
    }

    void RotateBodyStandard(Vector3 dir)
    {
        if (dir == Vector3.zero)
        {
            if (oldX >= 0)
            {
                myTransform.right = Vector3.right;
            }
            else
            {
                myTransform.right = Vector3.left;
            }
        }
        else
        {
            myTransform.right = dir;
        }
    }

    void RotateBodyToAim(Vector3 dir)
    {
        float x = dir.x;
        float z = dir.z;
        // Moves the ground-plane aim (x, z) back into the XY plane used for the body; for example,
        // (0,0,1) becomes (0,1,0).
        Vector3 aimdir = new Vector3(x, z, 0);

        myTransform.right = aimdir;

        if (aimdir != Vector3.zero)
        {
            dir = aimdir.normalized;
        }
    }

    void RotateMuzzle(Vector3 dir)
    {
        Vector3 direction = Vector3.zero;

        // If NOT WEB - don't try change direction without reason
        if (InputControl.instance.controlType != ControlType.Web)
        {
            // The nearest target's direction, flattened onto the ground by zeroing y.
            direction = aim.GetNearDirection();
            direction.y = 0f;

            // If there is no near target - get movement direction from input
            if (direction == Vector3.zero)
            {
                direction = GetMuzzleDirection(dir);
            }
        }
        // True if web
        else
        {
            direction = GetMuzzleDirection(dir);
        }

        // If still no direction
        if (direction == Vector3.zero)
        {
            // if player look right
            if (oldX >= 0)
            {
                direction = Vector3.right;
            }
            // if player look left
            else
            {
                direction = Vector3.left;
            }
        }

        // direction is non-zero here, so normalising is defined; for example, input (0.6, 0.8)
        // gives a forward of (0.6, 0, 0.8).
        separateMuzzle.forward = direction.normalized;
    }

    /// <summary>
    /// Moves input y onto world z, so (h, v) becomes (h, 0, v).
    /// </summary>
    private Vector3 GetMuzzleDirection(Vector3 inputDir)
    {
        float x = inputDir.x;
        float z = inputDir.y;

        return new Vector3(x, 0, z);
    }
}
