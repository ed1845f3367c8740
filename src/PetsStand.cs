/*
 * Opens the shared product popup with the pets category after pausing; unlike the other stands, it
 * ignores the trader zone.
 */
using UnityEngine;

public class PetsStand : ActivatedItemPaused
{
    public override void Activate()
    {
        base.Activate();
        // инвентарь попапа с коллбэком
        Debug.Log("Open pets inventory");
        ChooseProductPopUp.instance.FillInformation(ShopBase.instance.GetItemsOfCategory(ShopCategoryType.pets), myself);
        ChooseProductPopUp.instance.open();
    }
}
