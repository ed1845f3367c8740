/*
 * Main menu actions. Start shows the GDPR screen until the player has agreed, and after that loads
 * the home scene, or the tutorial scene if the stored tutorial flag is false. Other buttons open
 * settings or external pages in the browser.
 */
using UnityEngine;

public class MainMenuScreen : UiScreen
{
    public static MainMenuScreen inst;
    /// <summary>
    /// Read once in Start with a default of false, so later changes to the stored flag do not reach
    /// this instance.
    /// </summary>
    private bool isTutorialComplete;

    void Awake()
    {
        inst = this;
    }
    private void Start()
    {
        Initialize();
    }
    private void Initialize()
    {
        isTutorialComplete = Loader.LoadBool("TUTOR_COMPLETE", false);
    }

    public void settingsBtnClick()
    {
        SettingsScreen.inst.open();
    }
    
    public void startBtnClick()
    {
        TryToShowGDPRAgreement();
    }

    /// <summary>
    /// The agreement check runs on every click, so the scene loads only once
    /// GDPRScreen.didAgreement is true.
    /// </summary>
    public void TryToShowGDPRAgreement()
    {
        //Если игрок еще не подписал файл с информацией о конфиденциальности, выводим его
        if (!GDPRScreen.didAgreement)
        {
            GDPRScreen.instance.open();
        }
        else
        {
            LoadNextScene();
        }
    }
    private void LoadNextScene()
    {
        LoadingScreen.instance.LoadScene(GetNextSceneName());
    }
    private string GetNextSceneName()
    {
        if (isTutorialComplete)
        {
            return "04 HOME";
        }
        else
        {
            return "Tutorial";
        }
    }

    #region buttonReactions
    public void twitterBtnClick()
    {
        Application.OpenURL("https://twitter.com/SampleStudioGames");
    }
    public void instagramBtnClick()
    {
        Application.OpenURL("https://www.instagram.com/samplestudio/");
    }
    #endregion

    #region service
    /// <summary>
    /// Context-menu helper that deletes the PlayerPrefs key of the tutorial flag.
    /// </summary>
    [ContextMenu("Reset tutorial info")]
    void ResetTutorialInfo()
    {
        PlayerPrefs.DeleteKey("TUTOR_COMPLETE");
        Debug.Log("Tutorial info resetted.");
    }
    #endregion
}
