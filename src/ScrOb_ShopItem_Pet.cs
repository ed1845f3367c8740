/*
 * Shop entry that adds a pet type and prefab to the base fields, with inherited buying behaviour.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem_Pet", menuName = "ScrObjects/ShopItem_Pet")]
public class ScrOb_ShopItem_Pet : ScrOb_ShopItem
{
    [Header("Pet properties:")]
    public PetType petType;
    public GameObject pref;
}
