/*
 * Turns a sprite skin to match an enemy bullet's heading every frame, mapping the bullet's local
 * yaw onto the skin's local z-rotation.
 */
using UnityEngine;

public class BulletEnemySkinController : MonoBehaviour {

    public EnemyBullet baseBullet;

    Transform myTransform;
    Transform bullet;

    void Awake()
    {
        myTransform = transform;
        bullet = baseBullet.transform;
    }

    void Update()
    {
        float yaw = bullet.localEulerAngles.y;
        float toRotation = -270 - yaw;
        Vector3 localAngle = new Vector3(0, 0, toRotation);

        myTransform.localEulerAngles = localAngle;
    }
}
