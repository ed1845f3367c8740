using UnityEngine;
using UnityEngine.UI;

public class TakeRiskPopUp : UiScreen
{
    /// <summary>
    /// Static handle, set in Awake, for other scripts to reach this popup.
    /// </summary>
    public static TakeRiskPopUp inst;

    private void Awake()
    {
        inst = this;
    }


    public void yesBtnClick()
    {
        // The session money stays unbanked: lost on death, doubled by WinPopUp after the boss.
        GameData.RememberDoubleMoney();
        close();
        BankInMethodPopUp.inst.close();
        SFXManager.instance.PlayClickSFX();
    }

    public void noBtnClick()
    {
        // Back to the bank-in choice underneath.
        close();
        SFXManager.instance.PlayClickSFX();
    }
}
