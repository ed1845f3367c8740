using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example host on a fresh PlayerPrefs file, as a first run of the program; the moves the test files share.</summary>
public static class TestHost
{
    /// <summary>A time server address where nothing answers: the daily reward stays out of a run unless a test gives its own server.</summary>
    public static readonly string NoTimeServer = ClosedPortUrl();

    static string ClosedPortUrl()
    {
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return "http://127.0.0.1:" + port + "/GetTime.php";
    }

    static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid().ToString("N") + ".prefs"); }

    public static string Start(string prefs = null, string timeUrl = null)
    {
        prefs = prefs ?? NewPrefs();
        Host.Start(prefs, timeUrl ?? NoTimeServer);
        Random.InitState(1);
        return prefs;
    }

    /// <summary>A prefs file holding what an earlier run saved.</summary>
    public static string Saved(Action save)
    {
        Engine.PrefsFile = NewPrefs();
        save();
        return Engine.PrefsFile;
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

    public static bool FramesUntil(Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++) Engine.Frame();
        return done();
    }

    /// <summary>From home (where a run's lives are set) into "game" at this level and floor (-1: the boss floor), with session KMF earned before and the floor's randomness seeded; frames until the player stands in the main room.</summary>
    public static Control Game(int level = 1, int floor = 1, int seed = 1, int sessionKmf = 0, bool god = true)
    {
        Start();
        SceneManager.LoadScene("04 HOME");
        Engine.Frames(2);
        LevelConfigMan.instance.setLevel(level);
        LevelConfigMan.instance.setLevelFloor(floor);
        MoneyManager.instance.AddSessionKMF(sessionKmf);
        Random.InitState(seed);
        SceneManager.LoadScene("game");
        Control pl = WaitForFloor();
        pl.godMode = god;
        return pl;
    }

    public static Control WaitForFloor()
    {
        Engine.Frames(1);
        Assert.True(FramesUntil(() => MainRoom.inst != null && Control.instance.gameObject.activeInHierarchy, 300), "the floor was not generated");
        Control.instance.godMode = true;
        return Control.instance;
    }

    public static Room[] Rooms() { return Object.FindObjectsOfType<Tunnel>().SelectMany(t => new[] { t.r1, t.r2 }).Distinct().ToArray(); }

    /// <summary>The room enemy tile's prefab of this kind, put at this point of the active room as Room.init spawns one.</summary>
    public static T Place<T>(EnemyType type, Vector3 at) where T : Enemy
    {
        RoomObj pref = GameScene.RoomEnemies.First(p => p.GetComponent<EnemyLevelConfig>().type == type);
        RoomObj obj = Object.Instantiate(pref, at, Quaternion.identity);
        obj.init(Room.activeRoom, LevelSetting.laboratory);
        obj.activate();
        return obj.GetComponent<T>();
    }

    /// <summary>Steers the player with the stick to the target, until he is there or in a tunnel.</summary>
    public static void Walk(Vector3 target, int maxFrames = 200)
    {
        Control pl = Control.instance;
        for (int i = 0; i < maxFrames && !pl.IsTunneled; i++)
        {
            Vector3 d = target - pl.transform.position;
            d.y = 0;
            if (d.magnitude < 0.1f) break;
            Engine.SetAxis("Horizontal", d.normalized.x);
            Engine.SetAxis("Vertical", d.normalized.z);
            Engine.Frames(1);
        }
        Engine.SetAxis("Horizontal", 0);
        Engine.SetAxis("Vertical", 0);
    }
}
