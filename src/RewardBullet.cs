/*
 * Holds the bullet type carried by this reward object.
 */
using UnityEngine;

public class RewardBullet : MonoBehaviour
{
    public BulletType type;
}
