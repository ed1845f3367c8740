/*
 * On Awake, places copies of the item prefabs along a BezierSpline, cycling through the items
 * frequency times and optionally turning each copy to face the spline direction.
 */
using UnityEngine;

public class SplineDecorator : MonoBehaviour
{
    public BezierSpline spline;

    public int frequency;
    public bool lookForward;

    public Transform[] items;

    void Awake()
    {
        if (frequency <= 0 || items == null || items.Length == 0)
        {
            return;
        }
        float stepSize = frequency * items.Length;

        //controls the path for spline, whether its a line/circlular path
        if (spline.Loop || stepSize.Equals(1f))
        {
            // On a loop the last copy must not land back on the start, so spacing is 1/count. Open
            // splines use 1/(count-1) to reach both ends, so 5 copies sit at 0, 0.25, 0.5, 0.75
            // and 1.
            stepSize = 1f / stepSize;
        }
        else
        {
            stepSize = 1f / (stepSize - 1);
        }

        int placementCount = 0;
        for (int p = 0; p < frequency; p++)
        {
            for (int i = 0; i < items.Length; i++, placementCount++)
            {
                Transform item = Instantiate<Transform>(items[i]);
                Vector3 position = spline.GetPoint(placementCount * stepSize);
                item.transform.localPosition = position;

                if (lookForward)
                {
                    item.transform.LookAt(position + spline.GetDirection(placementCount * stepSize));
                }

                item.transform.parent = transform;
            }
        }
    }
}
