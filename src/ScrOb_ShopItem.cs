/*
 * Base asset for a shop entry, holding display codes, price, payment type and the PlayerPrefs key
 * used for ownership. Purchase checks funds, marks the item owned, spends the currency, then runs
 * Apply and the sound. Real-money items go to PurchaseManager instead and return false, and
 * ProceedPurchase runs the same Apply and sound without charging. Ownership comes from
 * PurchaseManager for real-money items and from the 0/1 pref for the others. Subclasses override
 * Apply, renting and text.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ShopItem", menuName = "ScrObjects/ShopItem")]
public class ScrOb_ShopItem : ScriptableObject
{
    public Sprite icon;
    [Space(6)]
    public string titleCode;
    public string descCode;
    [Space(10)]
    public string prefsKey;
    public PaymentType paymentType;
    public string inAppCode;
    public int price;
    public int rentPrice;
    [Space(10)]
    public bool isConsumable;
    public bool canRent;

    /// <summary>
    /// Wraps the virtual IsPurchased so subclasses can extend what counts as owned.
    /// </summary>
    public bool isPurchased
    {
        get
        {
            return IsPurchased();
        }
    }

    public bool isRealPayment
    {
        get
        {
            return paymentType == PaymentType.Real;
        }
    }

    private void Buy()
    {
        // Consumables are never flagged, so they can be bought again.
        if (isConsumable)
            return;

        PlayerPrefs.SetInt(prefsKey, 1);
    }

    public bool Purchase()
    {
        if (!HaveEnoughMoney())
            return false;

        // Runs before the payment branches, so a real-money item gets its pref set too, though
        // IsPurchased reads PurchaseManager for those items.
        Buy();

        if (paymentType == PaymentType.Real)
        {
            RealPurchase();
            // Returns false because completion happens outside this call; ProceedPurchase applies
            // the result.
            return false;
        }

        if (paymentType == PaymentType.KMF)
        {
            MoneyManager.instance.SpendKMF(price);
        }

        if (paymentType == PaymentType.NK)
        {
            MoneyManager.instance.SpendNK(price);
        }

        Apply();
        PlayBoughtSFX();

        return true;
    }

    private void RealPurchase()
    {
        PurchaseManager.instance.BuyProductID(this);
    }

    public void ProceedPurchase()
    {
        Apply();
        PlayBoughtSFX();
    }

    public virtual void Apply()
    {
        ShopPopUp.instance.UpdateContent();
    }

    protected virtual void PlayBoughtSFX()
    {
        SFXManager.instance.PlayPurchaseSFX();
    }

    public virtual bool Rent()
    {
        return false;
    }

    public virtual bool IsRented()
    {
        return false;
    }

    public virtual int GetRentTimeLeft()
    {
        return 0;
    }

    protected virtual bool IsPurchased()
    {
        // Checked in order: a consumable is never owned, a price of 0 counts as owned, a
        // real-money item asks PurchaseManager, and any other item reads its pref.
        if (isConsumable)
            return false;

        if (price == 0)
        {
            return true;
        }

        if (paymentType == PaymentType.Real)
        {
            return PurchaseManager.IsPurchased(inAppCode);
        }

        if (!PlayerPrefs.HasKey(prefsKey))
        {
            // The first read creates the key with 0.
            PlayerPrefs.SetInt(prefsKey, 0);
        }

        int purchasedInt = PlayerPrefs.GetInt(prefsKey);
        if (purchasedInt == 0)
            return false;

        return true;
    }

    private bool HaveEnoughMoney()
    {
        if (paymentType == PaymentType.Real)
        {
            return true;
        }
        else if (paymentType == PaymentType.KMF)
        {
            return price <= MoneyManager.KMF;
        }
        else if (paymentType == PaymentType.NK)
        {
            return price <= MoneyManager.NK;
        }
        else
        {
            // Any other payment type can never be afforded.
            return false;
        }
    }

    public string GetPrice()
    {
        if (paymentType == PaymentType.Real)
        {
            if (PurchaseManager.isInitialized)
            {
                return PurchaseManager.instance.getLocalizedPrice(inAppCode);
            }
            // Placeholder text used until the store is initialized.
            return "0.00$";
        }

        return price.ToString();
    }

    public void Reset()
    {
        // Writes 0 instead of deleting the key. This has no effect on isPurchased for free or
        // real-money items.
        PlayerPrefs.SetInt(prefsKey, 0);
    }

    public virtual string GetTitle()
    {
        return LocalizationDictionary.GetWords(titleCode);
    }

    public virtual string GetDescription()
    {
        return LocalizationDictionary.GetWords(descCode);
    }

    /// <summary>
    /// Empty here; currency packs return their amount.
    /// </summary>
    public virtual string GetValueDescription()
    {
        return string.Empty;
    }
}
