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

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Obj(name, parent).AddComponent<T>();
    }

    public static Text Text(Transform parent, string name, string value = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = value;
        return t;
    }

    // A button whose onClick calls the handler method that the scene would name.
    public static Button Button(Transform parent, string name, UnityEngine.Object target, string method, object arg = null)
    {
        Button b = Add<Button>(name, parent);
        if (arg == null) b.onClick.AddPersistentListener(target, method);
        else b.onClick.AddPersistentListener(target, method, arg);
        return b;
    }

    static AnimatorController screenController;

    // The popups' controller: triggers in, out and close; out and close end in doneOut.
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

    // A UiScreen of type T with the screen controller; its content goes under the returned object.
    public static T Screen<T>(string name, Transform parent = null) where T : UiScreen
    {
        T s = Add<T>(name, parent);
        s.anim = s.gameObject.AddComponent<Animator>();
        s.anim.runtimeAnimatorController = ScreenController();
        return s;
    }

    // A popup: a screen in unscaled time (several open while time is stopped) with its content, and its title if any, under one Panel.
    public static T Popup<T>(string name, string title, out Transform panel) where T : UiScreen
    {
        T s = Screen<T>(name);
        s.anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        panel = Obj("Panel", s.transform).transform;
        if (title != null) Text(panel, "Title", title);
        return s;
    }

    public static T Prefab<T>(string name, Action<T> setup = null) where T : Component
    {
        T c = Engine.NewPrefab(name).AddComponent<T>();
        setup?.Invoke(c);
        return c;
    }

    // The touch input and the main camera following the player's camera target from the given height and tilt.
    public static void Controls(GameObject player, Vector3 cameraPosition, float tilt)
    {
        Add<InputControl>("InputControl").controlType = ControlType.Android;
        GameObject cam = Obj("Main Camera");
        cam.transform.position = cameraPosition;
        cam.transform.rotation = Quaternion.Euler(tilt, 0, 0);
        CameraFollow follow = cam.AddComponent<CameraFollow>();
        follow.cam = cam.AddComponent<Camera>();
        follow.target = player.GetComponent<Control>().cameraTarget;
    }

    static AnimatorController suckerController;

    // A sucker whose "in" and "out" end in doneIn and doneOut.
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

    // A room's four walls (layer RicochetElement, bullets ricochet off them) round the rectangle between the corners.
    public static void Walls(float minX, float minZ, float maxX, float maxZ)
    {
        Transform walls = Obj("Walls").transform;
        float w = maxX - minX, d = maxZ - minZ;
        Vector3 c = new Vector3((minX + maxX) / 2, 1, (minZ + maxZ) / 2);
        Wall(walls, c + new Vector3(0, 0, d / 2), new Vector3(w + 1, 2, 1));
        Wall(walls, c - new Vector3(0, 0, d / 2), new Vector3(w + 1, 2, 1));
        Wall(walls, c + new Vector3(w / 2, 0, 0), new Vector3(1, 2, d + 1));
        Wall(walls, c - new Vector3(w / 2, 0, 0), new Vector3(1, 2, d + 1));
    }

    static void Wall(Transform parent, Vector3 position, Vector3 size)
    {
        GameObject wall = Obj("Wall", parent);
        wall.layer = LayerMask.NameToLayer("RicochetElement");
        wall.transform.position = position;
        wall.AddComponent<BoxCollider>().size = size;
    }

    // The trigger zone where the player activates an exit with the activate key.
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

    // A trigger sphere on its own object (layer Ignore Raycast) with the component T that reacts to what enters it.
    public static T Trigger<T>(string name, Transform parent, float radius, Vector3 localPosition = default) where T : Component
    {
        GameObject z = Obj(name, parent);
        z.layer = LayerMask.NameToLayer("Ignore Raycast");
        z.transform.localPosition = localPosition;
        SphereCollider s = z.AddComponent<SphereCollider>();
        s.isTrigger = true;
        s.radius = radius;
        return z.AddComponent<T>();
    }

    // A projectile's body: a kinematic Rigidbody without gravity and a trigger sphere.
    public static Rigidbody Projectile(GameObject go, float radius)
    {
        Rigidbody rb = go.AddComponent<Rigidbody>();
        rb.isKinematic = true;
        rb.useGravity = false;
        SphereCollider c = go.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = radius;
        return rb;
    }

    // The robot's speech bubble (RoboTraderSpeaker), hidden until it speaks.
    public static void Speaker(Transform parent)
    {
        GameObject canvas = Obj("RoboCanvas", parent);
        canvas.AddComponent<Canvas>();
        RoboTraderSpeaker speaker = canvas.AddComponent<RoboTraderSpeaker>();
        speaker.bubleCloud = Obj("BubbleCloud", canvas.transform);
        speaker.bubleCloudTextField = Text(speaker.bubleCloud.transform, "BubbleText");
        speaker.bubleCloud.SetActive(false);
        speaker.duration = 5f;
    }
}
