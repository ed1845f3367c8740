/*
 * Each time it is enabled, chooses which corner button to show based on the scene: the settings
 * button in the home scene, the pause button elsewhere, and neither button in the Tutorial scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameScreenPauseBtn : MonoBehaviour 
{
	public GameObject pauseBtn;
	public GameObject settingsBtn;
	
	private GameScreen gameScreen;


	void Awake () 
	{
		Initialize();
	}

	private void Initialize()
	{
		gameScreen = GetComponentInParent<GameScreen>();
	}

	void OnEnable()
	{
		IdentifyBtnType();
	}

	private void IdentifyBtnType()
	{	
		bool itIsHomeScene = IsItHomeScene();
		bool showSettingsBtn = itIsHomeScene;
		bool showPauseBtn = !itIsHomeScene;
		// tutorialPassed is true for every scene not named Tutorial.
		bool tutorialPassed = IsItNotTutorial();
		
		settingsBtn.SetActive(showSettingsBtn && tutorialPassed);
		pauseBtn.SetActive(showPauseBtn && tutorialPassed);
	}

	private bool IsItHomeScene()
	{
		return SceneManager.GetActiveScene().name == "04 HOME";
	}
	
	private bool IsItNotTutorial()
	{
		return SceneManager.GetActiveScene().name != "Tutorial";
	}
}
