/*
 * End-of-level win popup. On open it rolls up to two boosters, shows the home button only when
 * neither roll gave one, applies the risk doubling to the session money, and fills in the money
 * totals, the level and a win image chosen by language. isOpened gates the whole flow: open does
 * nothing while the popup is shown, and close, the booster taps and the home tap do nothing once
 * it has closed. As a result, a booster is applied at most once per showing, and OnWinPopupClosed
 * fires once per close.
 */
using UnityEngine;
using UnityEngine.UI;
using static GameData;

public class WinPopUp : UiScreen
{
    public static WinPopUp inst;

    public GameObject leftBtn;
    public Image leftIcon;
    public GameObject rightBtn, homeBtn;
    public Image rightIcon;

    [Space(6f)]
    public Text kmfValue;
    public Text nkValue, levelValue;

    [Space(6f)]
    public GameObject rusWinImg;
    public GameObject engWinImg;

    private BoosterType leftBooster;
    private BoosterType rightBooster;

    bool isOpened = false;

    public delegate void WinPopupClosed();
    /// <summary>
    /// Static, so listeners subscribe without an instance; close raises it before it clears
    /// isOpened.
    /// </summary>
    public static event WinPopupClosed OnWinPopupClosed;

    private void Awake()
    {
        inst = this;
    }

    public void LeftBoosterBtnClick()
    {
        // Only one booster a showing: a tap while the popup closes gives nothing.
        if (isOpened == false)
        {
            return;
        }

        BoosterManager.instance.ApplyBooster(leftBooster);
        this.close();

        SFXManager.instance.PlayClickSFX();
    }
    public override void close()
    {
        if (isOpened == false)
        {
            return;
        }

        base.close();

        if (OnWinPopupClosed != null)
        {
            OnWinPopupClosed();
        }

        isOpened = false;
    }
    public void RightBoosterBtnClick()
    {
        // Only one booster a showing: a tap while the popup closes gives nothing.
        if (isOpened == false)
        {
            return;
        }

        BoosterManager.instance.ApplyBooster(rightBooster);
        this.close();

        SFXManager.instance.PlayClickSFX();
    }
    public void OnHomeBtnClick()
    {
        close();

        SFXManager.instance.PlayClickSFX();
    }    

    public override void open()
    {
        // To prevent problems with closing
        if (isOpened == true)
        {
            return;
        }
        
        // Setup runs before base.open, so labels and buttons are filled in before the in trigger
        // fires.
        Setup();

        base.open();

        isOpened = true;
    }

    public void Setup()
    {
        // Example: left Health and right None give showHomeBtn false, so the home button stays
        // hidden and only the left button shows.
        bool showHomeBtn = SetupBoosters();
        SetActiveHomeBtn(showHomeBtn);

        SetupMoneyValues();
        SetupLevelValue();
        SetupWinImg();
    }

    private bool SetupBoosters()
    {
        bool showHomeBtn = true;

        leftBooster = BoosterManager.instance.GetRandomType(BoosterType.None);
        if (leftBooster == BoosterType.None)
        {
            leftBtn.SetActive(false);
        }
        else
        {
            leftBtn.SetActive(true);
            leftIcon.sprite = BoosterManager.instance.GetBoosterIcon(leftBooster);
        }

        // The left result is passed in here, and the right roll is always made; each button is
        // shown or hidden by its own result alone.
        rightBooster = BoosterManager.instance.GetRandomType(leftBooster);
        if (rightBooster == BoosterType.None)
        {
            rightBtn.SetActive(false);
        }
        else
        {
            rightBtn.SetActive(true);
            rightIcon.sprite = BoosterManager.instance.GetBoosterIcon(rightBooster);
        }

        bool hasFirstBooster = leftBooster != BoosterType.None;
        bool hasSecondBooster = rightBooster != BoosterType.None;

        showHomeBtn = !hasFirstBooster && !hasSecondBooster;

        return showHomeBtn;
    }
    private void SetActiveHomeBtn(bool state)
    {
        homeBtn.SetActive(state);
    }
    private void SetupMoneyValues()
    {
        // The doubling happens before the totals are read, so the KMF and NK shown already include
        // it.
        if (GameData.doubleMoneyByRisk == true)
        {
            MoneyManager.instance.DoubleMoneySession();
        }

        kmfValue.text = MoneyManager.KMF_ForEnd.ToString();
        nkValue.text = MoneyManager.NK_ForEnd.ToString();
    }
    private void SetupLevelValue()
    {
        levelValue.text = LevelConfigMan.instance.getLevel().ToString();
    }

    private void SetupWinImg()
    {
        SystemLanguage systemLanguage = LocalizationProperties.currentLanguage;

        // Both images are hidden first, so any language other than Russian or English leaves
        // neither one shown.
        rusWinImg.SetActive(false);
        engWinImg.SetActive(false);

        if (systemLanguage == SystemLanguage.Russian)
        {
            rusWinImg.SetActive(true);
        }
        else if (systemLanguage == SystemLanguage.English)
        {
            engWinImg.SetActive(true);
        }
    }
}
