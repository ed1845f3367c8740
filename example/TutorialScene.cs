// The host's part: the "Tutorial" scene as the scene file would hold it, made in code.
using UnityEngine;

public static class TutorialScene
{
    /// <summary>A corridor along +x: the player at 0, the robot's lines on the way, the exit at 12.</summary>
    public static void Build()
    {
        MenuScene.SoundAndLoading();
        GameObject player = Player.Build();
        Managers.Build(player);
        global::Build.Add<InputControl>("InputControl").controlType = ControlType.Android;

        Camera cam = global::Build.Add<Camera>("Main Camera");
        cam.transform.position = new Vector3(0, 12, -8);
        cam.transform.rotation = Quaternion.Euler(55, 0, 0);
        CameraFollow follow = cam.gameObject.AddComponent<CameraFollow>();
        follow.cam = cam;
        follow.target = player.GetComponent<Control>().cameraTarget;

        GameObject robot = global::Build.Obj("TutorRobot");
        robot.transform.position = new Vector3(3, 0.5f, 2);
        GameObject canvas = global::Build.Obj("RoboCanvas", robot.transform);
        canvas.AddComponent<Canvas>();
        RoboTraderSpeaker speaker = canvas.AddComponent<RoboTraderSpeaker>();
        speaker.bubleCloud = global::Build.Obj("BubbleCloud", canvas.transform);
        speaker.bubleCloudTextField = global::Build.Text(speaker.bubleCloud.transform, "BubbleText");
        speaker.bubleCloud.SetActive(false);
        speaker.duration = 5f;

        Speech("MoveSpeech", 0, "TUTOR_MOVE", "ID_TUTOR_MOVE");
        Speech("ShootSpeech", 5, "TUTOR_SHOOT", "ID_TUTOR_SHOOT");
        Speech("ExitSpeech", 9, "TUTOR_EXIT", "ID_TUTOR_EXIT");
        Exit(12);
    }

    /// <summary>A trigger zone where the robot says its line once (InteractableObject_Tutorial, saved under prefKey).</summary>
    static void Speech(string name, float x, string prefKey, string speechCode)
    {
        GameObject zone = global::Build.Obj(name);
        zone.layer = LayerMask.NameToLayer("Ignore Raycast");
        zone.transform.position = new Vector3(x, 0.5f, 0);
        SphereCollider c = zone.AddComponent<SphereCollider>();
        c.isTrigger = true;
        c.radius = 1.5f;
        InteractableObject_Tutorial speech = zone.AddComponent<InteractableObject_Tutorial>();
        speech.prefKey = prefKey;
        speech.roboSpeechCode = speechCode;
    }

    /// <summary>The exit with its sucker (hidden until used; "in" ends in doneIn) and its activating zone.</summary>
    static void Exit(float x)
    {
        ExitRoomTutorial exit = global::Build.Add<ExitRoomTutorial>("ExitRoomTutorial");
        exit.transform.position = new Vector3(x, 0, 0);
        exit.floorTileThing = global::Build.Add<SpriteRenderer>("ExitTile", exit.transform);

        Sucker sucker = global::Build.Add<Sucker>("Sucker", exit.transform);
        sucker.anim = sucker.gameObject.AddComponent<Animator>();
        var c = new AnimatorController();
        c.AddState("idle", 0f, true);
        c.AddState("in", 0.5f, false, "idle");
        c.AddEvent("in", 0.5f, "doneIn");
        c.defaultState = "idle";
        c.AddTrigger("in", "in");
        sucker.anim.runtimeAnimatorController = c;
        sucker.gameObject.SetActive(false);
        exit.outSucker = sucker;

        GameObject zone = global::Build.Obj("ExitZone", exit.transform);
        zone.layer = LayerMask.NameToLayer("Ignore Raycast");
        zone.transform.localPosition = new Vector3(0, 0.5f, 0);
        BoxCollider trigger = zone.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 1, 2);
        zone.AddComponent<ActivatedItemTrigger>();
    }
}
