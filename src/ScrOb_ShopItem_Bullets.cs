/*
 * Shop entry for one bullet type. Buying enables the type in BulletProperties. Renting charges
 * rentPrice in KMF and rents the bullet for 12 hours through BulletRentManager, which also reports
 * the rent state.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem_Bullets", menuName = "ScrObjects/ShopItem_Bullets")]
public class ScrOb_ShopItem_Bullets : ScrOb_ShopItem
{
    [Header("Bullets properties:")]
    public BulletType bulletType;

    public override void Apply()
    {
        base.Apply();
        BulletProperties.instance.SetBulletOfType(bulletType, true);
    }

    public override bool Rent()
    {
        // When funds fall short nothing is spent. Example: rentPrice 50 with 40 KMF returns false.
        if (HaveEnoughMoneyForRent())
        {
            SpendMoneyForRent();
            ApplyRent();
            return true;
        }
        else
        {
            return false;
        }
    }

    private bool HaveEnoughMoneyForRent()
    {
        // Rent is always paid in KMF, whatever paymentType says.
        return rentPrice <= MoneyManager.KMF;
    }

    private void SpendMoneyForRent()
    {
        MoneyManager.instance.SpendKMF(rentPrice);
    }

    private void ApplyRent()
    {
        BulletRentManager.instance.Rent(bulletType, TimePeriodTime._12Hours);
        PlayBoughtSFX();
    }

    public override bool IsRented()
    {
        return BulletRentManager.instance.IsRented(bulletType);
    }

    public override int GetRentTimeLeft()
    {
        return BulletRentManager.instance.GetRentTimeLeft(bulletType);
    }
}
