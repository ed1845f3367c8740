/*
 * Pause menu. Closing it or going home unpauses through PauseManager. The sound button's icon
 * follows SoundManager.isActiveSounds and is refreshed on every open and after each toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class PausePopUp : UiScreen
{
    public static PausePopUp inst;
    [Space(6)]
    public Image soundsBtnIcon;

    [Space(6)]
    public Sprite soundsActiveSprite;
    public Sprite soundsInactiveSprite;

    #region monobehaviours
    void Awake()
    {
        inst = this;
    }
    #endregion

    #region buttonReactions
    public override void closePopUpBtnClick()
    {
        base.closePopUpBtnClick();

        PauseManager.unpause();

        SFXManager.instance.PlayInteractSFX();
    }
    public void OnGoHomeBtnClick()
    {
        PauseManager.unpause();
        LoadingScreen.instance.LoadScene("04 HOME");

        SFXManager.instance.PlayClickSFX();
    }
    public void settingsBtnClick()
    {
        SettingsScreen.inst.open();
        SFXManager.instance.PlayClickSFX();
    }
    public void OnRestartBtnClick()
    {
        // Restarting is handed straight to GameManager without unpausing here.
        GameManager.instance.RestartFloor();
    }
    public void soundsBtnClick()
    {
        SFXManager.instance.PlayClickSFX();

        // Toggles first and then reads the new state, so the icon shows the state after the click.
        SoundManager.SwitchState();
        UpdateSoundsBtnState();
    }

    private void UpdateSoundsBtnState()
    {
        if (SoundManager.isActiveSounds)
        {
            soundsBtnIcon.sprite = soundsActiveSprite;
        }
        else
        {
            soundsBtnIcon.sprite = soundsInactiveSprite;
        }
    }

    public override void open()
    {
        base.open();
        UpdateSoundsBtnState();
    }

    #endregion
}
