/*
 * Holds the character skin type carried by this reward object.
 */
using UnityEngine;

public class RewardClothes : MonoBehaviour
{
    public CharacterSkinType clothesType;
}
