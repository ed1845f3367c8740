// The host's part: the "Tutorial" scene as the scene file would hold it, made in code.
using UnityEngine;

public static class TutorialScene
{
    // A corridor along +x: the player at 0, the robot's lines on the way, the exit at 12.
    public static void Build()
    {
        GameObject player = Managers.Build();
        global::Build.Controls(player, new Vector3(0, 12, -8), 55);
        global::Build.Walls(-3, -3, 17, 3);

        GameObject robot = global::Build.Obj("TutorRobot");
        robot.transform.position = new Vector3(3, 0.5f, 2);
        global::Build.Speaker(robot.transform);

        Speech("MoveSpeech", 0, "TUTOR_MOVE", "ID_TUTOR_MOVE");
        Speech("ShootSpeech", 5, "TUTOR_SHOOT", "ID_TUTOR_SHOOT");
        Speech("ExitSpeech", 9, "TUTOR_EXIT", "ID_TUTOR_EXIT");
        Exit(12);
    }

    // A trigger zone where the robot says its line once (InteractableObject_Tutorial, saved under prefKey).
    static void Speech(string name, float x, string prefKey, string speechCode)
    {
        InteractableObject_Tutorial speech = global::Build.Trigger<InteractableObject_Tutorial>(name, null, 1.5f, new Vector3(x, 0.5f, 0));
        speech.prefKey = prefKey;
        speech.roboSpeechCode = speechCode;
    }

    // The exit with its sucker (hidden until used; "in" ends in doneIn) and its activating zone.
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
