/*
 * Category button. On click it asks the shop singleton to list its configured category type.
 */
using UnityEngine;

public class ShopCategory : MonoBehaviour
{
    public ShopCategoryType categoryType;

    public void chooseBtnClick()
    {
        ShopPopUp.instance.chooseCategory(categoryType);
    }
}
