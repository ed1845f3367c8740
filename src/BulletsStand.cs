/*
 * Stand that opens the bullet shop popup when used outside a trader's zone. It also keeps its icon
 * matched to the current bullet type through BulletProperties.OnBulletChanged, which Initialize
 * subscribes to and OnDestroy unsubscribes from.
 */
using UnityEngine;

public class BulletsStand : ActivatedItemPaused
{
    public SpriteRenderer icon;


    public override void Activate()
    {
        // While the player is in a trader's zone the trader takes priority, so the stand neither
        // pauses nor opens.
        if (RoboTrader.isTraderZone)
        {
            return;
        }

        base.Activate();
        // инвентарь попапа с коллбэком
        Debug.Log("Open bullets inventory");
        ChooseProductPopUp.instance.FillInformation(ShopBase.instance.GetItemsOfCategory(ShopCategoryType.bullets), myself);
        ChooseProductPopUp.instance.open();
    }

    protected override void Initialize()
    {
        SignOnUpdatingBullet();
    }

    private void SignOnUpdatingBullet()
    {
        // The event is static, so the handler keeps this object referenced until OnDestroy removes
        // it.
        BulletProperties.OnBulletChanged += UpdateIcon;
    }

    private void UpdateIcon(BulletType bulletType)
    {
        ScrOb_ShopItem bulletItem = GetBulletItemOfType(bulletType);
        icon.sprite = bulletItem.icon;
    }

    /// <summary>
    /// Searches the bullets category in order, viewing each item as the bullet subtype, and returns
    /// the first matching item or null.
    /// </summary>
    private ScrOb_ShopItem GetBulletItemOfType(BulletType bulletType)
    {
        ScrOb_ShopItem[] items = ShopBase.instance.GetItemsOfCategory(ShopCategoryType.bullets);

        foreach (var item in items)
        {
            if (((ScrOb_ShopItem_Bullets)item).bulletType.Equals(bulletType))
            {
                return item;
            }
        }

        return null;
    }

    private void OnDestroy()
    {
        UnsignOnUpdatingBullet();
    }

    private void UnsignOnUpdatingBullet()
    {
        BulletProperties.OnBulletChanged -= UpdateIcon;
    }
}
