/*
 * Holds the weapon skin type carried by this reward object.
 */
using UnityEngine;

public class RewardWeapon : MonoBehaviour
{
    public WeaponSkinType weaponType;
}
