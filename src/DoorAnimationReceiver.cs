/*
 * Relays the opening-finished and closing-started calls to its Door, which toggles the entry
 * collider.
 */
using UnityEngine;

public class DoorAnimationReceiver : MonoBehaviour
{
    public Door myDoor;

    public void finishedOpening()
    {
        myDoor.finishedOpening();
    }

    public void startedClosing()
    {
        myDoor.startedClosing();
    }
}
