/*
 * Singleton wrapper around the starting room. enter runs the room's entry logic and sends the
 * intake sucker out, then drops its handler once the sucker reports it is out.
 */
using UnityEngine;

public class MainRoom : MonoBehaviour
{
	public static MainRoom inst;
    public Sucker inSucker;

    Room room;

    void Awake()
    {
        inst = this;

        room = GetComponent<Room>();
    }

    public void enter()
    {
        room.enterRoom();
        inSucker.goneOutEvent += onSuckerOut;
        inSucker.makeOut();
    }
    void onSuckerOut()
    {
        inSucker.goneOutEvent -= onSuckerOut;
    }
    public void lightUp()
    {
        room.lightUp();
    }
    public Room GetRoom
    {
        get
        {
            return room;
        } 
    }
}
