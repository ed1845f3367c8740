/*
 * Stand that fills the shared product popup with the clothes category and opens it, passing itself
 * along; it does nothing while in a trader zone.
 */
using UnityEngine;

public class ClothesStand : ActivatedItemPaused
{
    public override void Activate()
    {
        if (RoboTrader.isTraderZone)
        {
            return;
        }

        base.Activate();
        // инвентарь попапа с коллбэком
        Debug.Log("Open clothes inventory");
        ChooseProductPopUp.instance.FillInformation(ShopBase.instance.GetItemsOfCategory(ShopCategoryType.clothes), myself);
        ChooseProductPopUp.instance.open();
    }
}
