/*
 * Scales the ceiling 8 units past the room on each side; room z becomes local Y.
 */
using UnityEngine;

public class FadedCeiling : MonoBehaviour
{
    public void init(Vector3 size)
    {
        size.x += 8;
        size.z += 8;
        this.transform.localScale = new Vector3(size.x, size.z, 1);
    }
}
