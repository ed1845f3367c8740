using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host on a fresh PlayerPrefs file, as a first run of the program.</summary>
public static class TestHost
{
    public static string Start(string prefs = null)
    {
        prefs = prefs ?? Path.Combine(Path.GetTempPath(), "test-" + System.Guid.NewGuid().ToString("N") + ".prefs");
        Host.Start(prefs);
        return prefs;
    }

    public static void Click(string button)
    {
        Assert.True(Host.Click(button), "no active button " + button);
        Engine.Frames(1);
    }

    public static bool Shown<T>() where T : Component
    {
        return Object.FindObjectsOfType<T>().Any(s => s.transform.childCount > 0 && s.transform.GetChild(0).gameObject.activeInHierarchy);
    }
}
