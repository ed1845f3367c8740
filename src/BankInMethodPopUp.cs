using UnityEngine;

// Opened when a floor before the boss loads with unbanked session money (GameplayCanvas): bank it
// now by watching an ad, or take the risk (TakeRiskPopUp) and have it doubled by the win popup.
public class BankInMethodPopUp : UiScreen
{
    public static BankInMethodPopUp inst;

    private void Awake()
    {
        inst = this;
    }

    public void watchAdBtnClick()
    {
        // Closed before the ad; the reward comes back through RewardAD.
        close();
        SFXManager.instance.PlayClickSFX();
        ADSManager.instance.ShowUnskippedVideo(ADSResult.SaveMoneyReward);
    }

    public void takeRiskBtnClick()
    {
        // This popup stays open under the risk question, so "no" comes back to this choice.
        TakeRiskPopUp.inst.open();
        SFXManager.instance.PlayClickSFX();
    }

    public void RewardAD()
    {
        MoneyManager.instance.ConvertSessionToPermanent();
        SuccessfulBankInPopUp.inst.open();
        SFXManager.instance.PlaySaveInfoSFX();
    }
}
