/*
 * Base for objects spawned into rooms. They start inert, with a kinematic rigidbody and disabled
 * colliders, and init parents them to their room. activate brings them to life by firing
 * activeEvent, releasing the body and enabling the colliders.
 */
using System;
using UnityEngine;

public class RoomObj : MonoBehaviour
{
    public event Action activeEvent;

    public RoomObjType type;
    public Collider[] cols;

    Room ownerRoom;
    Rigidbody rb;

    protected virtual void Awake()
    {
        if (cols.Length == 0)
        {
            Debug.LogError("there is no colliders on object (" + gameObject.name + "). did you forget to add it to the array?");
        }

        rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            rb.isKinematic = true;
        }

        // In the 05 Enemies scene the colliders stay enabled from the start.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "05 Enemies")
        {
            return;
        }

        foreach (var col in cols)
        {
            col.enabled = false;
        }
    }
    public virtual void init(Room _ownerRoom, LevelSetting setting)
    {
        ownerRoom = _ownerRoom;

        if (ownerRoom != null)
        {
            // SetParent keeps the world position, so later moves of the room carry the object.
            transform.SetParent(ownerRoom.transform);
        }
    }
    public void activate()
    {
        // Subscribers run before the body and colliders switch on.
        if (activeEvent != null)
        {
            activeEvent();
        }

        if (cols.Length == 0)
        {
            Debug.LogError("there is no colliders on object (" + gameObject.name + "). did you forget to add it to the array?");
        }

        if (rb != null)
        {
            rb.isKinematic = false;
        }

        foreach (var col in cols)
        {
            col.enabled = true;
        }
    }
    public Room OwnerRoom
    {
        get
        {
            return ownerRoom;
        }
    }


}
