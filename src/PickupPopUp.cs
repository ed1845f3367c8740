/*
 * Offers a picked-up bullet type. fillUp stores the item and fills in its icon and localized name,
 * open freezes the game with Time.timeScale 0, and close sets it back to 1. OK rents the type for
 * 12 hours when it dropped from a boss and otherwise passes it to SetBulletOfType with true;
 * Cancel only closes.
 */
using UnityEngine;
using UnityEngine.UI;

public class PickupPopUp : UiScreen
{
    public static PickupPopUp inst;
    public Image productIcon;
    public Text productName;

    private BulletPropertiesScrOb bulletProperties;
    private bool droppedFromBoss;

    public static bool isInitialized
    {
        get
        {
            return inst != null;
        }
    }
    private void Awake()
    {
        inst = this;
    }

    /// <summary>
    /// Call before the OK button can be pressed, since OnOkBtnClick reads both stored values.
    /// </summary>
    public void fillUp(BulletPropertiesScrOb _bulletProperties, bool _fromBoss)
    {
        bulletProperties = _bulletProperties;
        droppedFromBoss = _fromBoss;

        productIcon.sprite = bulletProperties.icon;
        productName.text = LocalizationDictionary.GetWords(bulletProperties.showName);
    }

    public override void open()
    {
        base.open();
        Time.timeScale = 0;
    }
    public override void close()
    {
        base.close();
        Time.timeScale = 1;
        SFXManager.instance.PlayClickSFX();
    }

    public void OnOkBtnClick()
    {
        if(droppedFromBoss)
        {
            BulletRentManager.instance.Rent(bulletProperties.type, TimePeriodTime._12Hours);
        }
        else
        {
            BulletProperties.instance.SetBulletOfType(bulletProperties.type, true);
        }

        close();
    }
    public void OnCancelBtnClick()
    {
        close();
    }
}
