/*
 * Marks one room on the map. init scales the marker against the largest room and listens for the
 * room being cleared. Start then marks the main room or the exit room. Each tunnel exit moves the
 * player mark to the marker whose room owns the destination door.
 */
using UnityEngine;

public class MinimapRoom : MonoBehaviour {
    private Room room;
	public GameObject roomClearMark;
	public GameObject playerHereMark;
	public GameObject exitRoomMark;
	public Transform view;
	void Start() {
		// Start runs after init, which is called right after Instantiate, so room is already set
		// here.
		IdentifyMarks();
	}

    void IdentifyMarks() {
        if (IsMainRoom()) {
            ActivatePlayerIconMarkInMainRoom();
        }
        else if (IsExitRoom()) {
            ActivateExitRoomMark();
        }
    }

	bool IsMainRoom() {
		var mainRoom = room.GetComponent<MainRoom>();
		return mainRoom != null;
	}

	void ActivatePlayerIconMarkInMainRoom() {
		playerHereMark.SetActive(true);
	}

	void ClearMarks() {
        roomClearMark.SetActive(false);
        playerHereMark.SetActive(false);
        exitRoomMark.SetActive(false);
    }

    bool IsExitRoom() {
		var exitRoom = room.GetComponent<ExitRoom>();
		return exitRoom != null;
	}

    void ActivateExitRoomMark() {
        ClearMarks();
		exitRoomMark.SetActive(true);
	}

	public void init(Room refroom) {
		ClearMarks();
		this.room = refroom;
		// A 10 by 20 room, with the largest at 20 by 20, scales to 0.5 by 1.
		view.transform.localScale = new Vector3(room.Size.x / Minimap.inst.BiggestRoomSize.x, 1f, room.Size.z / Minimap.inst.BiggestRoomSize.z);
		room.roomClearEvent += onRoomClear;
	}
	void onRoomClear() {
		room.roomClearEvent -= onRoomClear;
		roomClearMark.gameObject.SetActive(true);
	}
	void OnEnable() {
		Control.plDoneTunnel += onPlayerDoneTunnel;
	}

	void OnDisable() {
		Control.plDoneTunnel -= onPlayerDoneTunnel;
	}

	void onPlayerDoneTunnel(Door toDoor) {
		if (toDoor.OwnerRoom == room) {
			playerHereMark.gameObject.SetActive(true);
		}
		else {
			playerHereMark.gameObject.SetActive(false);
		}
	}
}
