/*
 * Bullet component whose Start and Update are empty.
 */
using UnityEngine;

public class TurretBullet : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
