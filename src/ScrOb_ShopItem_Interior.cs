/*
 * Shop entry that adds an interior type and prefab to the base fields and inherits all buying
 * behaviour.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem_Interior", menuName = "ScrObjects/ShopItem_Interior")]
public class ScrOb_ShopItem_Interior : ScrOb_ShopItem
{
    [Header("Interior properties:")]
    public InteriorType interiorType;
    public GameObject pref;
}
