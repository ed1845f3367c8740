/*
 * Each frame shows the floor's cleared percentage with two decimals, so 37.5 appears as 37.50.
 */
using UnityEngine;
using UnityEngine.UI;

public class ClearedRoomsShower : MonoBehaviour {

	public Text clearedRoomsText;


	void Update () {
		if (LevelFloor.inst != null) {
			clearedRoomsText.text = LevelFloor.inst.getClearedPercentAmount().ToString("0.00");
		}
	}
}
