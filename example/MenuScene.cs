// The host's part: the "menu" scene as the scene file would hold it, made in code.
using UnityEngine;

public static class MenuScene
{
    public static void Build()
    {
        // The showcase character (no input) and the managers that settings' reset everything touches.
        Managers.Build();

        MainMenuScreen main = global::Build.Screen<MainMenuScreen>("MainMenuScreen");
        Transform m = main.transform;
        global::Build.Text(m, "Title", "Main menu");
        global::Build.Button(m, "StartBtn", main, "startBtnClick");
        global::Build.Button(m, "SettingsBtn", main, "settingsBtnClick");
        global::Build.Button(m, "TwitterBtn", main, "twitterBtnClick");
        global::Build.Button(m, "InstagramBtn", main, "instagramBtnClick");
        Prefabs.ToPrefab(main.gameObject);

        SettingsScreen settings = Prefabs.Settings();

        ExitDialogue exit = global::Build.Screen<ExitDialogue>("ExitDialogue");
        global::Build.Text(exit.transform, "Question", "Exit the game?");
        global::Build.Button(exit.transform, "ExitYesBtn", exit, "OnExitYesBtnClick");
        global::Build.Button(exit.transform, "ExitNoBtn", exit, "OnExitNoBtnClick");
        Prefabs.ToPrefab(exit.gameObject);

        GDPRScreen gdpr = global::Build.Screen<GDPRScreen>("GDPRScreen");
        gdpr.url = "https://example.com/privacy-policy";
        global::Build.Text(gdpr.transform, "Policy", "We keep your progress on this device. Read the privacy policy.");
        global::Build.Button(gdpr.transform, "LinkBtn", gdpr, "OnLinkBtnClick");
        global::Build.Button(gdpr.transform, "OkBtn", gdpr, "OnOkBtnClick");
        // The GDPR screen's children start inactive, so Click and Look do not see its buttons
        // until it is shown.
        foreach (Transform child in gdpr.transform) child.gameObject.SetActive(false);
        Prefabs.ToPrefab(gdpr.gameObject);

        MainMenuCanvas canvas = global::Build.Add<MainMenuCanvas>("MainMenuCanvas");
        // screenToOpenByDefault is an index into this array, where 0 is the main menu; a reorder
        // has to move it too. The GDPR screen is passed separately.
        canvas.screensInsts = new UiScreen[] { main, settings, exit };
        canvas.screenToOpenByDefault = 0;
        canvas.gdprPref = gdpr;
    }
}
