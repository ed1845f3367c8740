/*
 * Holds a RoomObj reference that init stores for this component.
 */
using UnityEngine;

public class Creature : MonoBehaviour
{
    private RoomObj roomObjComponent;
    public void init(RoomObj _roomObjComponent)
    {
        roomObjComponent = _roomObjComponent; 
    }
}
