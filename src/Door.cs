/*
 * Sets up one doorway of a room and hands a touching player to its tunnel. init aims the door
 * along its wall face, shows the visual variant that matches the level setting, opens it and
 * registers it with the owning room, which later opens and closes it. Player contacts arrive
 * through the PlayerContact event. Calls relayed by DoorAnimationReceiver switch the entry
 * collider on and off.
 */
using System;
using UnityEngine;

public class Door : MonoBehaviour
{
    private int index;
    public Collider clearArea;
    private RoomObj roomObjComponent;
    private Vector3 normal;
    private Tunnel tunnel;
    private Door myself;

    public PlayerContact plContacter;

    /// <summary>
    /// False while open; onContactPlayer only tunnels the player when this is false.
    /// </summary>
    private bool isClosed = false;
    public Collider entryCol;

    [Header("Visual Settings")]
    public Animator labDoor;
    public Animator libraryDoor;
    public Animator sewerageDoor;
    public Animator cyberDoor;

    [Space(6)]
    public AudioClip openSFX;
    public AudioClip closeSFX;
    private GateIndicator gateIndicator;

    /// <summary>
    /// The one variant Animator that init enables; open and close drive only this one, so init must
    /// run before either of them.
    /// </summary>
    private Animator activeDoor;

    void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        myself = GetComponent<Door>();
        gateIndicator = GetComponentInChildren<GateIndicator>();
    }

    public void init(RoomObj _roomObjComponent, WallFace _faceDir, LevelSetting setting)
    {
        roomObjComponent = _roomObjComponent;

        // Default kept when the face matches none of the four listed directions.
        normal = Vector3.forward;

        if (_faceDir == WallFace.back)
        {
            normal = Vector3.back;
        }
        else if (_faceDir == WallFace.right)
        {
            normal = Vector3.right;
        }
        else if (_faceDir == WallFace.forward)
        {
            normal = Vector3.forward;
        }
        else if (_faceDir == WallFace.left)
        {
            normal = Vector3.left;
        }

        // Turns the door so its forward axis points along the wall normal.
        transform.rotation = Quaternion.LookRotation(normal, Vector3.up);

        // disable all doors
        labDoor.gameObject.SetActive(false);

        libraryDoor.gameObject.SetActive(false);
        sewerageDoor.gameObject.SetActive(false);
        cyberDoor.gameObject.SetActive(false);
        
        // Only the variant for the current setting is shown, and it becomes activeDoor.
        if (setting.Equals(LevelSetting.laboratory))
        {
            labDoor.gameObject.SetActive(true);
            activeDoor = labDoor;
        }
        else if (setting.Equals(LevelSetting.library))
        {
            libraryDoor.gameObject.SetActive(true);
            activeDoor = libraryDoor;
        }
        else if (setting.Equals(LevelSetting.sewerage))
        {
            sewerageDoor.gameObject.SetActive(true);
            activeDoor = sewerageDoor;
        }
        else if (setting.Equals(LevelSetting.cyber))
        {
            cyberDoor.gameObject.SetActive(true);
            activeDoor = cyberDoor;
        }
        
        // Doors start open; this comes after activeDoor is chosen because open triggers that
        // Animator.
        open();

        // Registering lets the room's enterRoom, openRoom and closeRoom reach this door.
        roomObjComponent.OwnerRoom.AddDoor(myself);
    }

    public Vector3 FaceDir
    {
        get
        {
            return normal;
        }
    }

    void OnEnable()
    {
        // Paired with the unsubscribe in OnDisable, so a disabled door ignores contacts.
        plContacter.playerContactedEvent += onContactPlayer;
    }
    void OnDisable()
    {
        plContacter.playerContactedEvent -= onContactPlayer;
    }

    public void setTunnel(Tunnel tunnel)
    {
        this.tunnel = tunnel;
    }

    public void close()
    {
        isClosed = true;
        // Clearing the opposite trigger stops a still-pending open from firing after the close.
        activeDoor.ResetTrigger("open");
        activeDoor.SetTrigger("close");

        gateIndicator.CloseDoor();

        SFXManager.PlaySFX(closeSFX);
    }
    public void open()
    {
        isClosed = false;
        activeDoor.ResetTrigger("close");
        activeDoor.SetTrigger("open");

        gateIndicator.OpenDoor();

        SFXManager.PlaySFX(openSFX);
    }

    public void finishedOpening()
    {
        // Reached through DoorAnimationReceiver; an open door has entryCol off, and startedClosing
        // turns it back on.
        entryCol.enabled = false;
    }

    public void startedClosing()
    {
        entryCol.enabled = true;
    }

    public Room OwnerRoom
    {
        get
        {
            return roomObjComponent.OwnerRoom;
        }
    }
    public RoomObjType DoorType
    {
        get
        {
            return roomObjComponent.type;
        }
    }
    public int Index
    {
        get
        {
            return index;
        }
    }
    public Vector3 Normal
    {
        get
        {
            return normal;
        }
    }
    /// <summary>
    /// Delegates to the tunnel, so setTunnel must have been called first.
    /// </summary>
    public Door getOtherDoor(Door notThisDoor)
    {
        return tunnel.getOtherDoor(notThisDoor);
    }

    public Tunnel GetTunnel
    {
        get
        {
            return tunnel;
        }
    }

    void onContactPlayer(Control pl)
    {
        // Tunnels only a player who is not already tunneled, and only while the door is open; this
        // door is passed as the entry.
        if (!pl.IsTunneled && !isClosed)
        {
            pl.MakeMeTunnel(tunnel, myself);
        }
    }
}
