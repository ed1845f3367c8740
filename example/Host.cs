// The host's part: what Unity does for the game here: registers the scene builders, loads "menu",
// and turns typed commands into input and frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Managers.Build copies this value into DailyRewardLoader.url while a scene builds, so any
    /// change has to happen before scenes load. Start does that.
    /// </summary>
    public static string TimeUrl = "http://127.0.0.1:8085/GetTime.php";

    public static void Start(string prefsFile, string timeUrl = null)
    {
        // The order matters: reset the engine, restore game statics, set the prefs file and time
        // URL, register all scenes, then load "menu" and run one frame.
        Engine.Reset();
        ResetGameStatics();
        Engine.PrefsFile = prefsFile;
        if (timeUrl != null) TimeUrl = timeUrl;
        // The numbers passed are 0 for menu, 1 for home, 2 for game and 3 for Tutorial, registered
        // out of that order.
        Engine.RegisterScene("menu", 0, MenuScene.Build);
        Engine.RegisterScene("04 HOME", 1, HomeScene.Build);
        Engine.RegisterScene("Tutorial", 3, TutorialScene.Build);
        Engine.RegisterScene("game", 2, GameScene.Build);
        SceneManager.LoadScene("menu");
        Engine.Frames(1);
    }

    /// <summary>
    /// A snapshot of the game's static fields, filled once on the first start and kept for the rest
    /// of the process.
    /// </summary>
    static System.Collections.Generic.Dictionary<FieldInfo, object> firstStatics;

    // The game's statics (singletons, events, flags) outlive Engine.Reset; a new start puts back the values of the first start, as a new process would.
    static void ResetGameStatics()
    {
        // DeclaredOnly reads each field only from the type that declares it, so inherited statics
        // are not collected a second time through subtypes.
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        if (firstStatics == null)
        {
            firstStatics = new System.Collections.Generic.Dictionary<FieldInfo, object>();
            foreach (Type t in typeof(UiScreen).Assembly.GetTypes())
            {
                // Open generic types have no concrete static fields to read, so they are skipped.
                if (t.IsGenericTypeDefinition) continue;
                // Running the static constructor first makes the snapshot hold initialized values
                // rather than defaults.
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(all))
                    if (!f.IsLiteral && !f.IsInitOnly) firstStatics[f] = f.GetValue(null);
            }
        }
        // This runs on every start, the first included, where it writes back the values just read.
        foreach (var field in firstStatics) field.Key.SetValue(null, field.Value);
    }

    // Runs one command line; false when the program should end.
    public static bool Command(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and keeps the program going.
        if (w.Length == 0) return true;
        switch (w[0])
        {
            case "frames": Engine.Frames(int.Parse(w[1])); break;
            case "click": Console.WriteLine(Click(w[1]) ? "clicked " + w[1] : "no active button " + w[1]); Engine.Frames(1); break;
            case "slider": Console.WriteLine(SetSlider(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)) ? "set " + w[1] : "no active slider " + w[1]); Engine.Frames(1); break;
            case "axis": Engine.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture)); break;
            // "button Fire" or "button Fire 1" presses, "button Fire 0" releases. Any third word
            // other than "0" also presses.
            case "button": Engine.SetButton(w[1], w.Length < 3 || w[2] != "0"); break;
            case "key":
                // An unknown key name prints every KeyCode name and runs no frame.
                if (!Enum.TryParse(w[1], out KeyCode key)) { Console.WriteLine("keys the game reads: " + string.Join(" ", Enum.GetNames(typeof(KeyCode)))); break; }
                Engine.PressKey(key); Engine.Frames(1); break;
            // The text is every word after the field name, joined by single spaces, so "type Name
            // a   b" types "a b".
            case "type": Console.WriteLine(TypeText(w[1], string.Join(" ", w.Skip(2))) ? "typed into " + w[1] : "no active input field " + w[1]); Engine.Frames(1); break;
            case "look": Console.Write(Look()); break;
            case "quit": return false;
            default: Console.WriteLine("commands: frames N | click BUTTON | slider NAME VALUE | type FIELD TEXT | axis NAME VALUE | button NAME [0|1] | key KEYCODE | look | quit"); break;
        }
        // Apart from quit, a command ends the program only when the engine has recorded a quit
        // request.
        return !Engine.QuitRequested;
    }

    public static bool Click(string name)
    {
        // Only a button that is interactable counts. Among several with the same name, whichever
        // comes first in the search is used.
        Button b = UnityEngine.Object.FindObjectsOfType<Button>().FirstOrDefault(x => x.name == name && x.IsInteractable());
        if (b == null) return false;
        // A throwing listener is logged, and the click still counts as done.
        try { b.onClick.Invoke(); }
        catch (Exception e) { Debug.LogException(e); } // as the event system does: the frame goes on
        return true;
    }

    public static bool SetSlider(string name, float value)
    {
        // Unlike Click and TypeText, the slider is matched by name alone, without an interactable
        // check.
        Slider s = UnityEngine.Object.FindObjectsOfType<Slider>().FirstOrDefault(x => x.name == name);
        if (s == null) return false;
        s.value = value;
        return true;
    }

    public static bool TypeText(string name, string text)
    {
        InputField f = UnityEngine.Object.FindObjectsOfType<InputField>().FirstOrDefault(x => x.name == name && x.IsInteractable());
        if (f == null) return false;
        f.text = text;
        return true;
    }

    // The scene, the shown screens with their texts and buttons.
    public static string Look()
    {
        var sb = new StringBuilder("scene " + SceneManager.GetActiveScene().name + "\n");
        foreach (UiScreen screen in UnityEngine.Object.FindObjectsOfType<UiScreen>())
        {
            var texts = screen.GetComponentsInChildren<Text>().Select(t => t.name + "=\"" + t.text + "\"");
            var buttons = screen.GetComponentsInChildren<Button>().Select(b => b.name);
            // A screen with no texts and no buttons is left out. Texts are still printed when a
            // screen has only buttons, and the reverse.
            if (!texts.Any() && !buttons.Any()) continue;
            sb.Append("[" + screen.name + "] " + string.Join(" ", texts));
            if (buttons.Any()) sb.Append(" buttons: " + string.Join(" ", buttons));
            sb.Append('\n');
        }
        // The canvas pass lists texts again, so a text under both a UiScreen and a Canvas appears
        // in both sections.
        foreach (Canvas canvas in UnityEngine.Object.FindObjectsOfType<Canvas>())
        {
            var texts = canvas.GetComponentsInChildren<Text>().Select(t => t.name + "=\"" + t.text + "\"");
            if (texts.Any()) sb.Append("[" + canvas.name + "] " + string.Join(" ", texts) + "\n");
        }
        World(sb);
        return sb.ToString();
    }

    // The world as the screen shows it: the player and its room, that room's live enemies and doors, the boss bar, exits, drops, boosters, the two bullets.
    static void World(StringBuilder sb)
    {
        Room room = Room.activeRoom;
        // The player line adds the room's name, index and cleared state only while some room is
        // active.
        if (Control.instance != null) sb.Append("player " + Pos(Control.instance) + (room != null ? " in " + room.name + " #" + room.Index + (room.IsClear ? " cleared" : " not cleared") : "") + "\n");
        foreach (Enemy e in UnityEngine.Object.FindObjectsOfType<Enemy>())
            if (e.isAlive && (room == null || e.GetComponentInParent<Room>() == room)) sb.Append("enemy " + e.GetType().Name + " lives " + e.GetCurrentLifes() + "/" + e.GetFullLifes() + " " + Pos(e) + "\n");
        if (BossLifesBar.instance != null && BossLifesBar.instance.bar.activeInHierarchy) sb.Append("boss bar " + BossLifesBar.instance.fill.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) + "\n");
        if (room != null) foreach (Door d in room.getDoors()) sb.Append("door " + Pos(d) + (d.entryCol.enabled ? " closed" : " open") + "\n");
        // Only ExitRoom exits get the floor state, and only when LevelFloor.inst exists.
        foreach (ActivatedItemPaused x in UnityEngine.Object.FindObjectsOfType<ActivatedItemPaused>())
            if (x is ExitRoom || x is ExitPlayTrigger) sb.Append("exit " + x.GetType().Name + " " + Pos(x) + (x is ExitRoom && LevelFloor.inst != null ? (LevelFloor.inst.IsClear ? " floor clear" : " floor not clear") : "") + "\n");
        foreach (KillRewardPickUp p in UnityEngine.Object.FindObjectsOfType<KillRewardPickUp>()) sb.Append("drop " + p.type + " " + Pos(p) + "\n");
        // The booster's type is a non-public instance field read by name. If it is renamed,
        // GetField returns null and the next line throws.
        FieldInfo boosterType = typeof(TalteLix.Booster).GetField("type", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (TalteLix.Booster b in UnityEngine.Object.FindObjectsOfType<TalteLix.Booster>()) sb.Append("booster " + boosterType.GetValue(b) + " " + Pos(b) + "\n");
        // The held bullet count is printed only inside a room.
        if (room != null && BulletProperties.instance != null) sb.Append("bullets held " + BulletProperties.instance.Amount + "\n");
        foreach (Bullet b in UnityEngine.Object.FindObjectsOfType<Bullet>()) sb.Append("bullet " + (b.isShooting ? "flying " : "lying ") + Pos(b) + "\n");
    }

    static string Pos(Component c)
    {
        Vector3 p = c.transform.position;
        // Only x and z are given, with one decimal and a "." separator in any culture. A TV at (7,
        // 0.5, -4) prints as "(7.0, -4.0)".
        return "(" + p.x.ToString("0.0", CultureInfo.InvariantCulture) + ", " + p.z.ToString("0.0", CultureInfo.InvariantCulture) + ")";
    }
}
