/*
 * Shop entry for a character skin. Apply switches the worn skin, and rent state comes from
 * SkinRentManager. Rent is not overridden, so the base refusal applies.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem_Clothes", menuName = "ScrObjects/ShopItem_Clothes")]
public class ScrOb_ShopItem_Clothes : ScrOb_ShopItem
{
    [Header("Clothes properties:")]
    public CharacterSkinType skinType;
    public BoostType boostType;
    public bool freeInProVersion;

    public override void Apply()
    {
        base.Apply();
        SkinManager_Character.instance.Switch(skinType);
    }

    public override bool IsRented()
    {
        return SkinRentManager.instance.IsRented(skinType);
    }

    public override int GetRentTimeLeft()
    {
        return SkinRentManager.instance.GetRentTimeLeft(skinType);
    }

    protected override bool IsPurchased()
    {
        // Also counts as owned in the pro version when freeInProVersion is set, even without a
        // stored purchase.
        return base.IsPurchased() || (freeInProVersion && GameManager.isProVersion);
    }
}
