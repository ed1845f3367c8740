/*
 * Each frame shows the current room name, but only while a level floor exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class CurrRoomShower : MonoBehaviour {

	public Text currRoomText;


	void Update () {
		if (LevelFloor.inst != null) {
			currRoomText.text = "Room: " + Room.currRoomName;
		}
	}
}
