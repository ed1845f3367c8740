/*
 * Currency pack that adds NKCount NK on Apply and plays the money sound. The title still comes
 * from titleCode, while the descriptions use the count.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem_NK", menuName = "ScrObjects/ShopItem_NK")]
public class ScrOb_ShopItem_NK : ScrOb_ShopItem
{
    [Header("NK properties:")]
    public int NKCount;

    public override void Apply()
    {
        base.Apply();
        MoneyManager.instance.AddNK(NKCount);
    }

    protected override void PlayBoughtSFX()
    {
        SFXManager.instance.PlayPurchaseOrGetMoney();
    }

    public override string GetDescription()
    {
        string description = LocalizationDictionary.GetWords("ID_GET");
        // Spaces on both sides separate the count from the localized words.
        description += $" {NKCount} ";
        description += LocalizationDictionary.GetWords("ID_NK");
        return description;
    }

    public override string GetValueDescription()
    {
        return NKCount.ToString();
    }
}
