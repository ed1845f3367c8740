using UnityEngine;

/// <summary>
/// A chain of cubic Bezier curves in local space: points 0..3 make the first curve, each next
/// curve adds three points and shares the last point of the one before. Every joint has a mode
/// for how its two handles follow each other.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    // A fresh spline is one straight curve along x, as the editor gives it.
    [SerializeField]
    private Vector3[] points =
    {
        new Vector3(1f, 0f, 0f),
        new Vector3(2f, 0f, 0f),
        new Vector3(3f, 0f, 0f),
        new Vector3(4f, 0f, 0f),
    };

    // One mode a joint: (index + 1) / 3 is the joint of a point.
    [SerializeField]
    private BezierControlPointMode[] modes =
    {
        BezierControlPointMode.Free,
        BezierControlPointMode.Free,
    };

    // A looped spline ends where it starts.
    [SerializeField]
    private bool loop;

    public bool Loop
    {
        get { return loop; }
    }

    public int ControlPointCount
    {
        get { return points.Length; }
    }

    private int CurveCount
    {
        get { return (points.Length - 1) / 3; }
    }

    /// <summary>
    /// Moving a joint moves its handles with it, so the curve keeps its shape around the joint.
    /// </summary>
    public void SetControlPoint(int index, Vector3 point)
    {
        if (index % 3 == 0)
        {
            Vector3 delta = point - points[index];
            if (loop)
            {
                if (index == 0)
                {
                    points[1] += delta;
                    points[points.Length - 2] += delta;
                    points[points.Length - 1] = point;
                }
                else if (index == points.Length - 1)
                {
                    points[0] = point;
                    points[1] += delta;
                    points[index - 1] += delta;
                }
                else
                {
                    points[index - 1] += delta;
                    points[index + 1] += delta;
                }
            }
            else
            {
                if (index > 0)
                {
                    points[index - 1] += delta;
                }
                if (index + 1 < points.Length)
                {
                    points[index + 1] += delta;
                }
            }
        }

        points[index] = point;
        EnforceMode(index);
    }

    public void SetControlPointMode(int index, BezierControlPointMode mode)
    {
        int modeIndex = (index + 1) / 3;
        modes[modeIndex] = mode;

        if (loop)
        {
            if (modeIndex == 0)
            {
                modes[modes.Length - 1] = mode;
            }
            else if (modeIndex == modes.Length - 1)
            {
                modes[0] = mode;
            }
        }

        EnforceMode(index);
    }

    /// <summary>
    /// Keeps the handle on the other side of the joint from the one just set: on the same line
    /// (Aligned, keeping its length) or also at the same length (Mirrored). The ends of an open
    /// spline have one handle and nothing to enforce.
    /// </summary>
    private void EnforceMode(int index)
    {
        int modeIndex = (index + 1) / 3;
        BezierControlPointMode mode = modes[modeIndex];
        if (mode == BezierControlPointMode.Free || !loop && (modeIndex == 0 || modeIndex == modes.Length - 1))
        {
            return;
        }

        int middleIndex = modeIndex * 3;
        int fixedIndex, enforcedIndex;
        if (index <= middleIndex)
        {
            fixedIndex = middleIndex - 1;
            if (fixedIndex < 0)
            {
                fixedIndex = points.Length - 2;
            }
            enforcedIndex = middleIndex + 1;
            if (enforcedIndex >= points.Length)
            {
                enforcedIndex = 1;
            }
        }
        else
        {
            fixedIndex = middleIndex + 1;
            if (fixedIndex >= points.Length)
            {
                fixedIndex = 1;
            }
            enforcedIndex = middleIndex - 1;
            if (enforcedIndex < 0)
            {
                enforcedIndex = points.Length - 2;
            }
        }

        Vector3 middle = points[middleIndex];
        Vector3 enforcedTangent = middle - points[fixedIndex];
        if (mode == BezierControlPointMode.Aligned)
        {
            enforcedTangent = enforcedTangent.normalized * Vector3.Distance(middle, points[enforcedIndex]);
        }
        points[enforcedIndex] = middle + enforcedTangent;
    }

    /// <summary>
    /// Appends a straight curve going on along x from the last point; it takes the mode of the
    /// joint before it.
    /// </summary>
    public void AddCurve()
    {
        Vector3 point = points[points.Length - 1];

        Vector3[] newPoints = new Vector3[points.Length + 3];
        points.CopyTo(newPoints, 0);
        points = newPoints;
        for (int i = 3; i > 0; i--)
        {
            point.x += 1f;
            points[points.Length - i] = point;
        }

        BezierControlPointMode[] newModes = new BezierControlPointMode[modes.Length + 1];
        modes.CopyTo(newModes, 0);
        modes = newModes;
        modes[modes.Length - 1] = modes[modes.Length - 2];

        EnforceMode(points.Length - 4);

        if (loop)
        {
            points[points.Length - 1] = points[0];
            modes[modes.Length - 1] = modes[0];
            EnforceMode(0);
        }
    }

    /// <summary>
    /// t from 0 to 1 covers the whole spline, each curve an equal share; the point is in world
    /// space.
    /// </summary>
    public Vector3 GetPoint(float t)
    {
        int i = CurveStart(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    public Vector3 GetVelocity(float t)
    {
        int i = CurveStart(ref t);
        return transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
    }

    public Vector3 GetDirection(float t)
    {
        return GetVelocity(t).normalized;
    }

    /// <summary>
    /// The index of the first point of the curve that t falls on; t becomes the part of that curve.
    /// </summary>
    private int CurveStart(ref float t)
    {
        if (t >= 1f)
        {
            t = 1f;
            return points.Length - 4;
        }

        t = Mathf.Clamp01(t) * CurveCount;
        int curve = (int)t;
        t -= curve;
        return curve * 3;
    }
}
