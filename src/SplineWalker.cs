/*
 * Moves this object along a BezierSpline each frame, advancing progress by deltaTime/duration and
 * facing the spline direction when lookForward is set.
 */
using UnityEngine;

public class SplineWalker : MonoBehaviour
{

    public BezierSpline spline;

    public float duration;

    private float progress;
    private bool goingForward = true;

    public bool lookForward;

    public SplineWalkerMode mode;

    private void Update()
    {
        if (goingForward)
        {
            progress += Time.deltaTime / duration;
            if (progress > 1f)
            {
                if (mode == SplineWalkerMode.Once)
                {
                    progress = 1f;
                }
                else if (mode == SplineWalkerMode.Loop)
                {
                    // Loop mode keeps the overshoot, so progress 1.1 becomes 0.1 and speed stays
                    // even across the wrap.
                    progress -= 1f;
                }
                else
                {
                    // Any other mode reflects the overshoot, so 1.1 becomes 0.9, and then progress
                    // runs backward until it bounces at 0.
                    progress = 2f - progress;
                    goingForward = false;
                }
            }
        }
        else
        {
            progress -= Time.deltaTime / duration;
            if (progress < 0f)
            {
                progress = -progress;
                goingForward = true;
            }
        }

        Vector3 position = spline.GetPoint(progress);
        transform.localPosition = position;

        if (lookForward)
        {
            transform.LookAt(position + spline.GetDirection(progress));
        }
    }
}
