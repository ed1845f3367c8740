/*
 * Asks the player whether to save progress, freezing time while open. Paying saveProgress_Price
 * through MoneyManager raises decisionMadeEvent with true and closes. A failed payment or a
 * dismissal raises it with false. The ad button closes and passes SaveCheckPointReward to
 * ADSManager without raising the event here.
 */
using System;
using UnityEngine;

public class SaveProgressPopUp : UiScreen
{
    public static SaveProgressPopUp inst;
    public int saveProgress_Price = 100;

    public event Action<bool> decisionMadeEvent;

    #region monobehaviours
    void Awake()
    {
        inst = this;
    }
    #endregion

    #region implem
    public void saveProgressForCouponsBtnClick()
    {
        bool isEnoughMoney = MoneyManager.instance.SpendKMFForSave(saveProgress_Price);

        // Not enough money is treated like a dismissal, so listeners receive false.
        if (!isEnoughMoney)
        {
            closePopUpBtnClick();
            return;
        }

        // Listeners run before close, so they still see Time.timeScale at 0.
        onSuccessfulPaymentOrAd();
        close();

        SFXManager.instance.PlayClickSFX();
        SFXManager.instance.PlaySaveInfoSFX();
    }
    public void saveProgressForAdBtnClick()
    {
        close();
        ADSManager.instance.ShowUnskippedVideo(ADSResult.SaveCheckPointReward);

        SFXManager.instance.PlayClickSFX();
        SFXManager.instance.PlaySaveInfoSFX();
    }
    #endregion

    #region buttonReactions
    public override void open()
    {
        base.open();
        Time.timeScale = 0;
    }
    public override void close()
    {
        Time.timeScale = 1;
        base.close();
    }
    public override void closePopUpBtnClick()
    {
        if(decisionMadeEvent != null)
        {
            decisionMadeEvent(false);
        }

        base.closePopUpBtnClick();
        SFXManager.instance.PlayInteractSFX();
    }

    public void onPaymentOrAdFail()
    {
        if(decisionMadeEvent != null)
        {
            decisionMadeEvent(true);
        }
    }

    public void onSuccessfulPaymentOrAd()
    {
        if (decisionMadeEvent != null)
        {
            decisionMadeEvent(true);
        }
    }
    #endregion
}
