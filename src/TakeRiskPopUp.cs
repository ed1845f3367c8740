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
    }

    public void noBtnClick()
    {
    }
}
