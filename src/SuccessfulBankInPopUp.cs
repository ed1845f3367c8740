/*
 * Popup screen that only stores itself in the static inst when Unity calls Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessfulBankInPopUp : UiScreen
{
    public static SuccessfulBankInPopUp inst;

    private void Awake()
    {
        inst = this;
    }
}
