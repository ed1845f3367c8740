/*
 * Leaves the current room. The out sucker's gone-in event leads to a save decision, and then to
 * the next floor or level. Pro players always save. Other players get the save popup unless no
 * floors remain, in which case nothing is saved. A floor number of -1 marks the boss floor.
 */
using UnityEngine;


public class ExitRoomBtn : MonoBehaviour 
{
	public Sucker outSucker;
	private const int bossLevelFloorNumber = -1;
	
	
	public void click () 
	{
		outSucker.goneInEvent += onSuckerIn;
		outSucker.makeIn();
	}

	void onSuckerIn () 
	{
		outSucker.goneInEvent -= onSuckerIn;
		if (GameManager.isProVersion)
		{
			onDecideToSave(true);
			return;
		}
		if (IsNotItRoomBeforeBoss())
		{
			ShowSaveCheckpointPopup();
		}
		else
		{
			SkipDecision();
		}
	}

	private bool IsNotItRoomBeforeBoss()
	{
		return LevelConfigMan.instance.hasMoreFloors();
	}

	void ShowSaveCheckpointPopup()
	{
		SaveProgressPopUp.inst.decisionMadeEvent += onDecideToSave;
		SaveProgressPopUp.inst.open();
	}

	void SkipDecision()
	{
		const bool doNotSave = false;
		onDecideToSave(doNotSave);
	}

	void onDecideToSave(bool saved) 
	{
		// Removing the handler does no harm when the popup was never shown, as in the pro and skip
		// paths.
		SaveProgressPopUp.inst.decisionMadeEvent -= onDecideToSave;
		if (saved) 
		{
			LevelConfigMan.instance.saveLevel(LevelConfigMan.instance.getLevel());
			int nextLevelFloor = bossLevelFloorNumber; //-1 if last level floor
			if (LevelConfigMan.instance.hasMoreFloors())
			{
				nextLevelFloor = LevelConfigMan.instance.getLevelFloor() + 1;
			}
			LevelConfigMan.instance.saveLevelFloor(nextLevelFloor);
			SuccessfulCheckpointPopUP.inst.doneShowingEvent += loadNextLevelFloor;
			SuccessfulCheckpointPopUP.inst.open();
		}
		// For example, on level 2, floor 3 with more floors, the floor becomes 4. Without a save
		// the scene loads now; with a save it loads once the checkpoint popup finishes. On the
		// boss floor, level 3 and floor 1 are set, saved and loaded.
		if (!LevelConfigMan.instance.getLevelFloor().Equals(bossLevelFloorNumber)) {
			if (LevelConfigMan.instance.hasMoreFloors()) {
				int nextLevelFloor = LevelConfigMan.instance.getLevelFloor() + 1;
				LevelConfigMan.instance.setLevelFloor(nextLevelFloor);
				Debug.Log("has more level floors. next one is: " + nextLevelFloor);
			} else {
				Debug.Log("no more level floors. loading the boss level");
				LevelConfigMan.instance.setLevelFloor(bossLevelFloorNumber);
			}
			if (!saved) {
				LoadingScreen.instance.LoadScene("game");
			}
		} else {
			int nextLevelFloor = 1;
			int nextLevel = LevelConfigMan.instance.getLevel() + 1;
			Debug.Log("This is a boss floor. setting next level: " + nextLevel);
			LevelConfigMan.instance.setLevel(nextLevel);
			LevelConfigMan.instance.saveLevel(nextLevel);
			LevelConfigMan.instance.setLevelFloor(nextLevelFloor);
			LevelConfigMan.instance.saveLevelFloor(nextLevelFloor);
			LoadingScreen.instance.LoadScene("game");
		}		
	}

	void loadNextLevelFloor()
	{
		SuccessfulCheckpointPopUP.inst.doneShowingEvent -= loadNextLevelFloor;
		LoadingScreen.instance.LoadScene("game");
	}
}
