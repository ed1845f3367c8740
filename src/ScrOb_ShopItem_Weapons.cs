/*
 * Shop entry for a weapon skin. Apply equips the skin, and rent state comes from
 * WeaponRentManager. Rent is not overridden, so the base refusal applies.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem_Weapons", menuName = "ScrObjects/ShopItem_Weapons")]
public class ScrOb_ShopItem_Weapons : ScrOb_ShopItem
{
    [Header("Weapons properties:")]
    public WeaponSkinType skinType;
    public GameObject skinPref;

    public override void Apply()
    {
        base.Apply();
        SkinManager_Weapon.instance.Switch(skinType);
    }

    public override bool IsRented()
    {
        return WeaponRentManager.instance.IsRented(skinType);
    }

    public override int GetRentTimeLeft()
    {
        return WeaponRentManager.instance.GetRentTimeLeft(skinType);
    }
}
