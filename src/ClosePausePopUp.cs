/*
 * Closes the pause popup, then unpauses the game.
 */
using UnityEngine;
using UnityEngine.UI;


public class ClosePausePopUp : MonoBehaviour {

	public void click () {
		PausePopUp.inst.close();
		PauseManager.unpause();
	}
}
