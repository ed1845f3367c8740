/*
 * Gameplay screen controller. Start finds the GameScreen among its screens, and while enabled it
 * listens for player death and scene loads. Death opens the defeat popup while save-me is unused,
 * and the plain game-over popup otherwise. After a scene load the bank-in popup opens unless the
 * level config is missing, the level is in a boss room, the scene is home, or no KMF was earned
 * this session.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameplayCanvas : ScreenCtrl 
{
	private GameScreen gameScreen;


	protected override void Start()
	{
		foreach (var screen in screens)
		{
			var _gameScreen = screen.GetComponent<GameScreen>();
			if (_gameScreen != null)
			{
				gameScreen = _gameScreen;
				break;
			}
		}
	}

	protected override void OnEnable()
	{
		SetupScreens();
		DeathManager.playerDeadEvent += onPlayerDead;
		SceneManager.sceneLoaded += SceneManager_sceneLoaded;
	}

	private void onPlayerDead() 
	{
		if (SaveMeSystem.alreadyUsed)
		{
			GameOverPopUp.inst.open();
		}
		else
		{
			DefeatPopUp.inst.open();		
		}
	}

	private void SceneManager_sceneLoaded(Scene scene, LoadSceneMode mode) 
	{
		if (isBossFloorOrFloorNotExist() || isHomeScene(scene) || NothingEarnedInSession()) 
		{
			return;
		}
		BankInMethodPopUp.inst.open();
	}

	private bool isBossFloorOrFloorNotExist()
	{
		// The initialization check comes first so that the instance is not read when it is
		// missing.
		return !LevelConfigMan.isInitialized || LevelConfigMan.instance.isBossRoom;
	}

	private bool isHomeScene(Scene scene)
	{
		return scene.name == "04 HOME";
	}

	private bool NothingEarnedInSession()
	{
		return MoneyManager.KMFsession == 0;
	}

	protected override void OnDisable() 
	{
		DeathManager.playerDeadEvent -= onPlayerDead;
		SceneManager.sceneLoaded -= SceneManager_sceneLoaded;
	}
}
