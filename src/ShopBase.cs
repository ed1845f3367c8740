/*
 * Scene singleton holding the shop catalogue as pairs of a category and its item array. It answers
 * lookups by skin or bullet type: ownership checks, random picks among unowned items, buying by
 * type, listing real-money items and resetting prefs. A random pick returns a default enum value
 * when nothing in the category is unowned, and reward code treats that value as nothing to give.
 * Each lookup casts a category's items to the matching subclass, so a category should hold only
 * that subclass.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShopBase : MonoBehaviour
{
    /// <summary>
    /// Set by whichever ShopBase ran Awake last.
    /// </summary>
    public static ShopBase instance = null;

    public ShopCategoryContent[] shopCategoryContents;

    public static bool isInitialized
    {
        get { return instance != null; }
    }

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    public ScrOb_ShopItem[] GetItemsOfCategory(ShopCategoryType category)
    {
        // The first entry with a matching category is used. A missing category yields an empty
        // array, so random picks return the default value.
        foreach (ShopCategoryContent content in shopCategoryContents)
        {
            if (content.category.Equals(category))
            {
                return content.items;
            }
        }

        return new ScrOb_ShopItem[0];
    }

    public bool IsClothesPurchased(CharacterSkinType clothesType)
    {
        ScrOb_ShopItem clothes = FindClothes(clothesType);
        if (clothes == null)
            return false;

        return clothes.isPurchased;
    }

    private ScrOb_ShopItem FindClothes(CharacterSkinType clothesType)
    {
        ScrOb_ShopItem[] itemsOfCategory = GetItemsOfCategory(ShopCategoryType.clothes);
        // The foreach casts each item to ScrOb_ShopItem_Clothes, so an item of another type in
        // this category throws InvalidCastException.
        foreach (ScrOb_ShopItem_Clothes item in itemsOfCategory)
        {
            if (item.skinType == clothesType)
            {
                return item;
            }
        }

        // Logs an error and returns null, which IsClothesPurchased reads as not owned.
        Debug.LogError($"Cant find skin ({clothesType}) in the Shop Base.");
        return null;
    }

    public CharacterSkinType GetRandomClothes_NotBought()
    {
        List<ScrOb_ShopItem> notPurchasedItems = GetNotBoughtItemsFromCategory(ShopCategoryType.clothes);

        // Default signals that nothing is left; callers compare against it.
        if (notPurchasedItems.Count == 0)
        {
            return CharacterSkinType.Default;
        }

        ScrOb_ShopItem_Clothes randomItem = GetRandomItemFromArray(notPurchasedItems.ToArray()) as ScrOb_ShopItem_Clothes;
        return randomItem.skinType;
    }

    public void BuyClothesOfType(CharacterSkinType clothesType)
    {
        ScrOb_ShopItem clothes = FindClothes(clothesType);

        if (clothes == null)
            return;

        // Goes through the normal Purchase checks, and the result is not returned.
        clothes.Purchase();
    }

    private List<ScrOb_ShopItem> GetNotBoughtItemsFromCategory(ShopCategoryType category)
    {
        ScrOb_ShopItem[] itemsOfCategory = GetItemsOfCategory(category);

        List<ScrOb_ShopItem> notPurchasedItems = new List<ScrOb_ShopItem>();
        foreach (ScrOb_ShopItem item in itemsOfCategory)
        {
            // Each check may read PurchaseManager or create the item's pref key with 0.
            if (!item.isPurchased)
            {
                notPurchasedItems.Add(item);
            }
        }

        return notPurchasedItems;
    }

    private ScrOb_ShopItem GetRandomItemFromArray(ScrOb_ShopItem[] items)
    {
        // Never called with an empty array, because callers return earlier. Example: 3 items give
        // an index from 0 to 2.
        int randomIndex = Random.Range(0, items.Length);
        return items[randomIndex];
    }

    public WeaponSkinType GetRandomWeapon_NotBought()
    {
        List<ScrOb_ShopItem> notPurchasedItems = GetNotBoughtItemsFromCategory(ShopCategoryType.weapons);

        if (notPurchasedItems.Count == 0)
        {
            // DefaultDoubleBarrel signals that every weapon item is owned.
            return WeaponSkinType.DefaultDoubleBarrel;
        }

        ScrOb_ShopItem_Weapons randomItem = GetRandomItemFromArray(notPurchasedItems.ToArray()) as ScrOb_ShopItem_Weapons;
        return randomItem.skinType;
    }

    public void BuyWeaponOfType(WeaponSkinType weaponType)
    {
        ScrOb_ShopItem weapon = FindWeapon(weaponType);

        if (weapon == null)
            return;

        weapon.Purchase();
    }

    private ScrOb_ShopItem FindWeapon(WeaponSkinType weaponType)
    {
        ScrOb_ShopItem[] itemsOfCategory = GetItemsOfCategory(ShopCategoryType.weapons);
        foreach (ScrOb_ShopItem_Weapons item in itemsOfCategory)
        {
            if (item.skinType == weaponType)
            {
                return item;
            }
        }

        Debug.LogError($"Cant find skin ({weaponType}) in the Shop Base.");
        return null;
    }

    public bool IsWeaponPurchased(WeaponSkinType weaponType)
    {
        ScrOb_ShopItem weapon = FindWeapon(weaponType);
        if (weapon == null)
            return false;

        return weapon.isPurchased;
    }

    public BulletType GetRandomBullet_NotBought()
    {
        List<ScrOb_ShopItem> notPurchasedItems = GetNotBoughtItemsFromCategory(ShopCategoryType.bullets);

        if (notPurchasedItems.Count == 0)
        {
            // Base signals that every bullet item is owned.
            return BulletType.Base;
        }

        ScrOb_ShopItem_Bullets randomItem = GetRandomItemFromArray(notPurchasedItems.ToArray()) as ScrOb_ShopItem_Bullets;
        return randomItem.bulletType;
    }

    public bool IsBulletPurchased(BulletType bulletType)
    {
        ScrOb_ShopItem bullet = FindBullet(bulletType);
        if (bullet == null)
            return false;

        return bullet.isPurchased;
    }

    private ScrOb_ShopItem FindBullet(BulletType bulletType)
    {
        ScrOb_ShopItem[] itemsOfCategory = GetItemsOfCategory(ShopCategoryType.bullets);
        foreach (ScrOb_ShopItem_Bullets item in itemsOfCategory)
        {
            if (item.bulletType == bulletType)
            {
                return item;
            }
        }

        // Unlike the clothes and weapon lookups, a miss here logs nothing.
        return null;
    }

    public void BuyBulletOfType(BulletType bulletType)
    {
        ScrOb_ShopItem bullet = FindBullet(bulletType);

        if (bullet == null)
            return;

        bullet.Purchase();
    }

    /// <summary>
    /// Collects, category by category, every item whose payment type is Real.
    /// </summary>
    public List<ScrOb_ShopItem> GetPurchasableForMoney()
    {
        List<ScrOb_ShopItem> purchasablesForMoney = new List<ScrOb_ShopItem>();

        foreach (ShopCategoryContent content in shopCategoryContents)
        {
            List<ScrOb_ShopItem> purchasablesForMoneyOfCategory = content.GetPurchasableItems();
            purchasablesForMoney.AddRange(purchasablesForMoneyOfCategory);
        }

        return purchasablesForMoney;
    }

    /// <summary>
    /// Unity also calls a MonoBehaviour's Reset when the component is added or reset in the
    /// Inspector, which clears every item's pref as well.
    /// </summary>
    [ContextMenu("Reset all purchases")]
    public void Reset()
    {
        foreach (var content in shopCategoryContents)
        {
            content.ResetItems();
        }

        Debug.Log($"Reset all shop purchases;");
    }
}

/// <summary>
/// Serialized pairing of a category with its items, edited in the Inspector.
/// </summary>
[System.Serializable]
public struct ShopCategoryContent
{
    public ShopCategoryType category;
    public ScrOb_ShopItem[] items;

    public List<ScrOb_ShopItem> GetPurchasableItems()
    {
        List<ScrOb_ShopItem> purchasableItems = new List<ScrOb_ShopItem>();

        foreach (ScrOb_ShopItem item in items)
        {
            if (item.paymentType == PaymentType.Real)
            {
                purchasableItems.Add(item);
            }
        }

        return purchasableItems;
    }

    public void ResetItems()
    {
        foreach (var item in items)
        {
            // Each item writes 0 to its own key; see ScrOb_ShopItem.Reset.
            item.Reset();
        }
    }
}
