using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartOnFirstRunAsksForConsent()
    {
        TestHost.Start();
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
        Assert.Contains("StartBtn", Host.Look());
        Assert.False(TestHost.Shown<GDPRScreen>());

        TestHost.Click("StartBtn");

        Assert.True(TestHost.Shown<GDPRScreen>());
        Assert.Equal("menu", SceneManager.GetActiveScene().name);
    }
}
