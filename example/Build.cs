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

    /// <summary>The main camera following the player's camera target from the given height and tilt.</summary>
    public static CameraFollow FollowCamera(Control player, Vector3 position, float tilt)
    {
        GameObject cam = Obj("Main Camera");
        cam.transform.position = position;
        cam.transform.rotation = Quaternion.Euler(tilt, 0, 0);
        CameraFollow follow = cam.AddComponent<CameraFollow>();
        follow.cam = cam.AddComponent<Camera>();
        follow.target = player.cameraTarget;
        return follow;
    }

    static AnimatorController suckerController;

    /// <summary>A sucker whose "in" and "out" end in doneIn and doneOut.</summary>
    public static Sucker Sucker(Transform parent)
    {
        if (suckerController == null)
        {
            var c = new AnimatorController();
            c.AddState("idle", 0f, true);
            c.AddState("in", 0.5f, false, "idle");
            c.AddEvent("in", 0.5f, "doneIn");
            c.AddState("out", 0.5f, false, "idle");
            c.AddEvent("out", 0.5f, "doneOut");
            c.AddTrigger("in", "in");
            c.AddTrigger("out", "out");
            suckerController = c;
        }
        Sucker s = Add<Sucker>("Sucker", parent);
        s.anim = s.gameObject.AddComponent<Animator>();
        s.anim.runtimeAnimatorController = suckerController;
        return s;
    }

    /// <summary>The trigger zone where the player activates an exit with the activate key.</summary>
    public static void ActivationZone(Transform parent, Vector3 localPosition)
    {
        GameObject zone = Obj("ExitZone", parent);
        zone.layer = LayerMask.NameToLayer("Ignore Raycast");
        zone.transform.localPosition = localPosition;
        BoxCollider trigger = zone.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 1, 2);
        zone.AddComponent<ActivatedItemTrigger>();
    }
}
