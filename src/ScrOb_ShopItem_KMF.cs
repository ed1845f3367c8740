/*
 * Currency pack that adds KMFCount KMF on Apply and plays the money sound. Its title and
 * descriptions are built from the count and localized words.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem_KMF", menuName = "ScrObjects/ShopItem_KMF")]
public class ScrOb_ShopItem_KMF : ScrOb_ShopItem
{
    [Header("KMF properties:")]
    public int KMFCount;

    public override void Apply()
    {
        base.Apply();
        MoneyManager.instance.AddKMF(KMFCount);
    }

    protected override void PlayBoughtSFX()
    {
        SFXManager.instance.PlayPurchaseOrGetMoney();
    }

    public override string GetTitle()
    {
        // Example: KMFCount 100 gives "100 " followed by the localized ID_KMF word.
        return $"{KMFCount} {LocalizationDictionary.GetWords("ID_KMF")}";
    }

    public override string GetDescription()
    {
        string description = LocalizationDictionary.GetWords("ID_GET");
        // Spaces on both sides separate the count from the two localized words.
        description += $" {KMFCount} ";
        description += LocalizationDictionary.GetWords("ID_KMF");
        return description;
    }

    public override string GetValueDescription()
    {
        return KMFCount.ToString();
    }
}
