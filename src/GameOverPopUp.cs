/*
 * Base game-over popup. The home and main menu buttons unpause before loading their scene, and
 * restart hands control to the game manager. These methods are virtual so that subclasses such as
 * DefeatPopUp can override them.
 */
using UnityEngine;

public class GameOverPopUp : UiScreen {

	public static GameOverPopUp inst;


	void Awake() {
		inst = this;
	}

	public override void open() 
	{
		base.open();
	}

	public virtual void homeBtnClick() 
	{
		PauseManager.unpause();
		LoadingScreen.instance.LoadScene("04 HOME");
		SFXManager.instance.PlayClickSFX();
	}

	public virtual void mainMenuBtnClick() 
	{
		PauseManager.unpause();
		LoadingScreen.instance.LoadScene("menu");
		SFXManager.instance.PlayClickSFX();
	}

	public virtual void restartBtnClick() 
	{
		GameManager.instance.RestartFloor();
	}
}
