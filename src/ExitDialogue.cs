/*
 * Pressing Escape opens the exit prompt when it is hidden. Yes quits the application and No closes
 * the prompt.
 */
using UnityEngine;

public class ExitDialogue : UiScreen
{
	public void OnExitYesBtnClick()
	{
		Application.Quit();
	}

	public void OnExitNoBtnClick()
	{
		close();
	}


	void Update()
	{
		if (!isShown)
		{
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				open();
			}
		}
	}
}
