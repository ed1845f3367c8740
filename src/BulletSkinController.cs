/*
 * Turns a bullet's sprite skin to follow its heading while it flies, mapping the tracked
 * transform's local yaw onto the skin's local z-rotation. When the main bullet stops, the skin
 * snaps upright or upside down, and water skins are also flipped on x.
 */
using UnityEngine;

public class BulletSkinController : MonoBehaviour {

    public Bullet baseBullet;

    [Space(6)]
    public bool isSmallBullet;
    public Transform smallBullet;

    [Space(6)]
    public bool isWater;

    Transform myTransform;
    Transform bullet;

    void Awake()
    {
        myTransform = transform;

        // Small bullets track the given transform and do not subscribe to the stop event.
        if (isSmallBullet)
        {
            bullet = smallBullet;
        }else
        {
            bullet = baseBullet.transform;
            baseBullet.OnBulletStopped += Stopped;
        }       
    }

    void Update()
    {
        if (baseBullet != null && !baseBullet.isShooting)
            return;

        float yaw = bullet.localEulerAngles.y;
        float toRotation = -270 - yaw;
        Vector3 localAngle = new Vector3(0, 0, toRotation);

        myTransform.localEulerAngles = localAngle;
    }

    void Stopped()
    {
        Vector3 angles = myTransform.localEulerAngles;

        // Angles between 90 and 270 snap to 180, others to 0. For example, z = 200 becomes 180 and
        // z = 300 becomes 0.
        if (angles.z < 90 || angles.z > 270)
            angles.z = 0;
        else
        {
            angles.z = 180;
            if (isWater)
                angles.x = 180;
        }

        myTransform.localEulerAngles = angles;
    }

    void OnEnable()
    {
        if (isWater)
            GetComponent<SpriteRenderer>().flipY = false;
    }

}
