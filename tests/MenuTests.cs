/*
 * Drives the start menu through TestHost clicks and checks what each screen leaves behind: the
 * active scene, saved PlayerPrefs keys, sound and language state, and the text the engine logs for
 * opened links and for quitting. Logged swaps the engine's log for a string writer, so link and
 * quit calls can be matched as text. Each test starts its own host, some from a prefs snapshot
 * built by TestHost.Saved. The last test checks how Loader falls back to defaults on keys that
 * were never saved.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>Runs the action with the engine's log (OpenURL, Quit) caught.</summary>
    static string Logged(Action action)
    {
        // The finally puts Console.Out back even when the action throws, so later tests do not
        // write into this discarded writer; only text logged during the action is returned.
        var log = new StringWriter();
        Engine.Log = log;
        try { action(); }
        finally { Engine.Log = Console.Out; }
        return log.ToString();
    }

    [Fact]
    public void MainMenuOpensSettingsLinksAndAsksForConsentOnFirstStartThenGoesHome()
    {
        TestHost.Start();
        Assert.Equal("menu", SceneManager.GetActiveScene().name);

        TestHost.Click("SettingsBtn");
        Assert.True(TestHost.Shown<SettingsScreen>());
        string log = Logged(() => { TestHost.Click("TwitterBtn"); TestHost.Click("InstagramBtn"); });
        Assert.Contains("OpenURL: https://twitter.com/SampleStudioGames", log);
        Assert.Contains("OpenURL: https://www.instagram.com/samplestudio/", log);

        // On a first start, with no consent saved, Start opens the consent screen and stays in the
        // menu scene.
        Assert.False(TestHost.Shown<GDPRScreen>());
        TestHost.Click("StartBtn");
        Assert.True(TestHost.Shown<GDPRScreen>());
        Assert.Equal("menu", SceneManager.GetActiveScene().name);

        // Consent given and the tutorial done: home (the tutorial's way is ConsentAgreeIsSavedAndGoesOn).
        TestHost.Start(TestHost.Saved(() => { PlayerPrefs.SetInt("GDPR_AGREE", 1); PlayerPrefs.SetInt("TUTOR_COMPLETE", 1); }));
        TestHost.Click("StartBtn");
        Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ConsentAgreeIsSavedAndGoesOn()
    {
        TestHost.Start();
        TestHost.Click("StartBtn");
        string log = Logged(() => TestHost.Click("LinkBtn"));
        Assert.Contains("OpenURL: https://example.com/privacy-policy", log);

        // Agreeing stores GDPR_AGREE as 1 and, with no tutorial flag saved, moves on to the
        // Tutorial scene.
        TestHost.Click("OkBtn");

        Assert.Equal(1, PlayerPrefs.GetInt("GDPR_AGREE"));
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SettingsSaveVolumesSoundAndSwitchLanguage()
    {
        // The returned string is handed back to Start near the end, so the second start reads what
        // this session saved.
        string prefs = TestHost.Start();
        TestHost.Click("SettingsBtn");
        Assert.True(Host.SetSlider("SfxSlider", 0.8f));
        // Out of range: 1.5 is expected to be saved and shown as 1, the slider's top.
        Assert.True(Host.SetSlider("MusicSlider", 1.5f));
        Assert.Equal(0.8f, PlayerPrefs.GetFloat("SFX_VOLUME"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("MUSIC_VOLUME"));
        Assert.Equal(1f, GameObject.Find("MusicSlider").GetComponent<UnityEngine.UI.Slider>().value);

        TestHost.Click("RussianBtn");
        Assert.Equal("День", LocalizationDictionary.GetWords("ID_DAY"));
        TestHost.Click("EnglishBtn");
        Assert.Equal("Day", LocalizationDictionary.GetWords("ID_DAY"));

        // The pause popup's sound button; the menu's settings have none.
        SceneManager.LoadScene("game");
        TestHost.WaitForFloor();
        TestHost.Click("PauseBtn");
        TestHost.Click("SoundsBtn");
        Assert.Equal(0, PlayerPrefs.GetInt("SOUNDS_STATE"));

        // Sounds were switched off from the pause popup, so after the restart the flag reads false
        // and the Music object's AudioSource is disabled.
        TestHost.Start(prefs);
        Assert.Equal(0.8f, SoundManager.sfxVolume);
        Assert.Equal(1f, SoundManager.musicVolume);
        Assert.False(SoundManager.isActiveSounds);
        Assert.False(GameObject.Find("Music").GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void ResetEverythingBringsSavedProgressBackToDefaults()
    {
        TestHost.Start(TestHost.Saved(() =>
        {
            PlayerPrefs.SetInt("KMF", 500);
            PlayerPrefs.SetInt("NK", 20);
            PlayerPrefs.SetInt("SHOP_BULLET_FIRE", 1);
            PlayerPrefs.SetInt("SHOP_SKIN_BEATRIX", 1);
            PlayerPrefs.SetInt("SHOP_WEAPON_CRONE", 1);
            PlayerPrefs.SetInt("level", 3);
            PlayerPrefs.SetInt("levelFloor", 2);
            PlayerPrefs.SetInt("AVAILABLE_LIFES", 7);
            PlayerPrefs.SetFloat("SPEED", 1.5f);
            PlayerPrefs.SetString("CHARACTER_SKIN", "Beatrix");
            PlayerPrefs.SetString("WEAPON_SKIN", "Crone");
        }));
        Assert.Equal(500, MoneyManager.KMF);
        Assert.Equal(7, Control.lifes);

        TestHost.Click("SettingsBtn");
        // Reset deletes the money keys outright but writes defaults for the rest: purchases to 0,
        // level and floor to 1, lives to 5, speed to 1 and the default skins; Control.lifes
        // follows at once.
        TestHost.Click("ResetBtn");

        Assert.False(PlayerPrefs.HasKey("KMF"));
        Assert.False(PlayerPrefs.HasKey("NK"));
        Assert.Equal(0, PlayerPrefs.GetInt("SHOP_BULLET_FIRE"));
        Assert.Equal(0, PlayerPrefs.GetInt("SHOP_SKIN_BEATRIX"));
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
        Assert.Equal(1, PlayerPrefs.GetInt("levelFloor"));
        Assert.Equal(5, PlayerPrefs.GetInt("AVAILABLE_LIFES"));
        Assert.Equal(1f, PlayerPrefs.GetFloat("SPEED"));
        Assert.Equal("Default", PlayerPrefs.GetString("CHARACTER_SKIN"));
        Assert.Equal("DefaultDoubleBarrel", PlayerPrefs.GetString("WEAPON_SKIN"));
        Assert.Equal(5, Control.lifes);
    }

    [Fact]
    public void EscapeOpensExitDialogueAndYesQuits()
    {
        TestHost.Start();
        Assert.False(TestHost.Shown<ExitDialogue>());

        Host.Command("key Escape");
        Assert.True(TestHost.Shown<ExitDialogue>());
        TestHost.Click("ExitNoBtn");
        // Ten frames let the dialogue close before it is checked as hidden.
        Engine.Frames(10);
        Assert.False(TestHost.Shown<ExitDialogue>());

        Host.Command("key Escape");
        // Clicking Yes is expected to make the command report false and to log Quit.
        string log = Logged(() => Assert.False(Host.Command("click ExitYesBtn")));
        Assert.Contains("Quit", log);
    }

    [Fact]
    public void LoaderGivesTheStoredValueElseTheDefaultWithoutSavingIt()
    {
        TestHost.Saved(() => { });
        // Missing keys give the defaults, and the assert after these shows that reading them saves
        // nothing.
        Assert.True(Loader.LoadBool("B", true));
        Assert.Equal(7, Loader.LoadInteger("I", 7));
        Assert.Equal("d", Loader.LoadString("S", "d"));
        Assert.False(PlayerPrefs.HasKey("B") || PlayerPrefs.HasKey("I") || PlayerPrefs.HasKey("S"));

        PlayerPrefs.SetInt("B", 1);
        // Only a stored 1 reads as true, so 2 gives false even with true as the default; a stored
        // 0 or empty string is returned as it is, not replaced by the default.
        Assert.True(Loader.LoadBool("B", false));
        PlayerPrefs.SetInt("B", 2);
        Assert.False(Loader.LoadBool("B", true));
        PlayerPrefs.SetInt("I", 0);
        Assert.Equal(0, Loader.LoadInteger("I", 7));
        PlayerPrefs.SetString("S", "");
        Assert.Equal("", Loader.LoadString("S", "d"));
    }
}
