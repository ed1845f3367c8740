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

        global::Build.FollowCamera(player.GetComponent<Control>(), new Vector3(0, 12, -8), 55);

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

        Sucker sucker = global::Build.Sucker(exit.transform);
        sucker.gameObject.SetActive(false);
        exit.outSucker = sucker;

        global::Build.ActivationZone(exit.transform, new Vector3(0, 0.5f, 0));
    }
}
