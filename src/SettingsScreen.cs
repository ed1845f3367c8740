/*
 * Settings panel. The sliders drive SoundManager's music and effects volumes, the language buttons
 * switch LocalizationDictionary, and reset is delegated to GameManager. Slider listeners are
 * attached only while the object is enabled, and removed on disable.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsScreen : UiScreen
{
    public static SettingsScreen inst;

    [Space(6)]
    public Slider musicBar;
    public Slider sfxBar;

    #region monobehaviours
    void Awake()
    {
        inst = this;
    }
    private void OnEnable()
    {
        musicBar.onValueChanged.AddListener(OnMusicVolumeChanged);
        sfxBar.onValueChanged.AddListener(OnSFXVolumeChanged);
    }
    private void OnDisable()
    {
        musicBar.onValueChanged.RemoveListener(OnMusicVolumeChanged);
        sfxBar.onValueChanged.RemoveListener(OnSFXVolumeChanged);
    }
    #endregion

    #region implem
    /// <summary>
    /// Refreshes on open so the sliders match volumes that were changed elsewhere.
    /// </summary>
    public override void open()
    {
        base.open();
        UpdateValues();
    }

    private void OnMusicVolumeChanged(float value)
    {
        SoundManager.SetVolumeMusic(value);
        UpdateValues();
    }
    private void OnSFXVolumeChanged(float value)
    {
        SoundManager.SetVolumeSFX(value);
        UpdateValues();
    }

    /// <summary>
    /// Writes SoundManager's stored volumes back into the sliders so they show what it kept. Slider
    /// raises onValueChanged only when the value changes, so writing back an equal value starts no
    /// new call.
    /// </summary>
    private void UpdateValues()
    {
        musicBar.value = SoundManager.musicVolume;
        sfxBar.value = SoundManager.sfxVolume;
    }
    #endregion

    #region buttonReactions
    public void OnResetBtnClick()
    {
        GameManager.instance.ResetEverything();
    }

    public void OnEnglishLanguageBtnClick()
    {
        LocalizationDictionary.SetLanguage(SystemLanguage.English);
        SFXManager.instance.PlayClickSFX();
    }
    public void OnRussianLanguageBtnClick()
    {
        LocalizationDictionary.SetLanguage(SystemLanguage.Russian);
        SFXManager.instance.PlayClickSFX();
    }
    #endregion

    public override void closePopUpBtnClick()
    {
        base.closePopUpBtnClick();

        SFXManager.instance.PlayInteractSFX();
    }
}
