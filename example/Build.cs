// The host's part: small helpers that make in code what the scenes and prefabs would hold.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Build
{
    public static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, Action<T> setup = null) where T : Component
    {
        T c = Obj(name, parent).AddComponent<T>();
        setup?.Invoke(c);
        return c;
    }

    public static Text Text(Transform parent, string name, string value = "")
    {
        return Add<Text>(name, parent, t => t.text = value);
    }

    /// <summary>A button whose onClick calls the handler method that the scene would name.</summary>
    public static Button Button(Transform parent, string name, UnityEngine.Object target, string method, object arg = null)
    {
        Button b = Add<Button>(name, parent);
        if (arg == null) b.onClick.AddPersistentListener(target, method);
        else b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    public static Slider Slider(Transform parent, string name)
    {
        return Add<Slider>(name, parent);
    }

    static AnimatorController screenController;

    /// <summary>The popups' controller: triggers in, out and close; out and close end in doneOut.</summary>
    public static AnimatorController ScreenController()
    {
        if (screenController != null) return screenController;
        var c = new AnimatorController();
        c.AddState("hidden", 0f, true);
        c.AddState("in", 0.2f, false, "shown");
        c.AddState("shown", 0f, true);
        c.AddState("out", 0.2f, false, "hidden");
        c.AddEvent("out", 0.2f, "doneOut");
        c.AddState("close", 0f, false, "hidden");
        c.AddEvent("close", 0f, "doneOut");
        c.defaultState = "hidden";
        c.AddTrigger("in", "in");
        c.AddTrigger("out", "out");
        c.AddTrigger("close", "close");
        return screenController = c;
    }

    /// <summary>A UiScreen of type T with the screen controller; its content goes under the returned object.</summary>
    public static T Screen<T>(string name, Transform parent = null) where T : UiScreen
    {
        T s = Add<T>(name, parent);
        s.anim = s.gameObject.AddComponent<Animator>();
        s.anim.runtimeAnimatorController = ScreenController();
        return s;
    }

    public static T Prefab<T>(string name, Action<T> setup = null) where T : Component
    {
        T c = Engine.NewPrefab(name).AddComponent<T>();
        setup?.Invoke(c);
        return c;
    }
}
