/*
 * On Start, gives the two corner transforms to CameraFollow as the camera bounds for the home
 * room.
 */
using UnityEngine;

public class Home : MonoBehaviour
{
    // camera limits
    public Transform leftBottomCorner;
    public Transform rightTopCorner;


    void Start()
    {
        CameraFollow.instance.UpdateLimitsForHomeRoom(leftBottomCorner, rightTopCorner);
    }
}
