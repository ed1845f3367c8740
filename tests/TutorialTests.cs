/*
 * Runs the tutorial scene from a first-run menu start. Each test writes a prefs file with consent
 * and any tutorial keys, clicks start, moves the player with the stick, and checks the robot's
 * speech bubble and the saved TUTOR_ keys. The prefs are written before the host starts, so the
 * run begins with them already stored.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>From the menu, with consent given and the tutorial not done, into the "Tutorial" scene.</summary>
    static void StartTutorial(Action save = null)
    {
        // Saved fills a new prefs file first, and Start then runs the host on that file.
        TestHost.Start(TestHost.Saved(() =>
        {
            PlayerPrefs.SetInt("GDPR_AGREE", 1);
            save?.Invoke();
        }));
        TestHost.Click("StartBtn");
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Engine.Frames(2);
    }

    static void Walk(float horizontal, int frames)
    {
        Engine.SetAxis("Horizontal", horizontal);
        Engine.Frames(frames);
        Engine.SetAxis("Horizontal", 0);
        // One more frame runs with the stick released before the caller checks anything.
        Engine.Frames(1);
    }

    static string Speech()
    {
        Text bubble = GameObject.Find("BubbleText")?.GetComponent<Text>();
        // A bubble that is missing or hidden reads as null, so silence means null.
        return bubble != null && bubble.gameObject.activeInHierarchy ? bubble.text : null;
    }

    [Fact]
    public void RobotSpeaksAndTheExitSavesTheTutorialAndGoesHome()
    {
        StartTutorial();
        Assert.Equal("Use the stick to walk around.", Speech());
        Assert.Equal(1, PlayerPrefs.GetInt("TUTOR_MOVE"));

        // The corridor's wall keeps him in.
        Engine.SetAxis("Vertical", 1);
        Engine.Frames(100);
        Engine.SetAxis("Vertical", 0);
        Assert.InRange(Control.instance.transform.position.z, 1f, 3f);
        // Putting him back at the origin makes the 120-frame walk right start from a known point.
        Control.instance.transform.position = new Vector3(0, 0.5f, 0);

        Walk(1, 120);
        Assert.Equal("Go to the exit to get home.", Speech());
        Assert.False(PlayerPrefs.HasKey("TUTOR_COMPLETE"));
        Host.Command("key E");
        Engine.Frames(30);

        Assert.Equal(1, PlayerPrefs.GetInt("TUTOR_COMPLETE"));
        Assert.Equal("04 HOME", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RobotIsSilentWhereItsKeyIsSaved()
    {
        StartTutorial(() => PlayerPrefs.SetInt("TUTOR_MOVE", 1));
        Assert.Null(Speech());

        Walk(1, 50);
        Assert.Equal("Press fire to shoot. Your bullets come back to you!", Speech());
        Assert.Equal(1, PlayerPrefs.GetInt("TUTOR_SHOOT"));
    }

    [Fact]
    public void ExitIsActivatedOnlyInsideItsZone()
    {
        StartTutorial();
        // The first press comes before he moves. The second comes after 150 frames of walking
        // right, longer than the 120 frames the first test walks.
        Host.Command("key E");
        Walk(1, 150);
        Host.Command("key E");
        Engine.Frames(30);

        Assert.False(PlayerPrefs.HasKey("TUTOR_COMPLETE"));
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
    }
}
