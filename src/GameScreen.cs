/*
 * In-game HUD that shows lives and armor as current over available and hides the minimap button in
 * the home scene. It opens the pause or settings screen with a click sound, and the pause popup
 * opens before the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameScreen : UiScreen
{
	public static GameScreen inst;

	public GameObject minimapMap;

	public Text healthText;
	public Text armorText;
	
	public Button miniMapBtn;
	
	
	void Awake() 
	{
		CreateSingleton();
	}

	private void CreateSingleton()
	{
		inst = this;
	}

	void Start()
	{
		SetupMiniMap();
	}
	
	private void SetupMiniMap()
	{
		if (IsHomeLocation())
		{
			HideMinimapBtn();
		}
		else
		{
			ShowMinimapBtn();
		}
	}
	
	private bool IsHomeLocation()
	{
		return SceneManager.GetActiveScene().name == "04 HOME";
	}

	public void HideMinimapBtn()
	{
		miniMapBtn.gameObject.SetActive(false);
	}

	public void ShowMinimapBtn()
	{
		miniMapBtn.gameObject.SetActive(true);
	}

	public void pauseBtnClick() 
	{
		PausePopUp.inst.open();
		PauseManager.pause();
		PlayClick();
	}

	public void OnSettingsBtnClick() 
	{
		SettingsScreen.inst.open();
		PlayClick();
	}

	void Update()
	{
		ControlLifeArmorBar();
		CheckMiniMapState();
	}

	private void ControlLifeArmorBar()
	{
		if (Control.isInitialized)
		{
			healthText.text = GetLifesString();
			armorText.text 	= GetArmorString();
		}
	}

	private string GetLifesString()
	{
		// For example, 2 current lives with 3 available shows 2/3. Nothing updates until Control
		// is initialized.
		return Control.lifes + "/" + BoosterManager.availableLifes;
	}
	
	private string GetArmorString()
	{
		return Control.armor + "/" + BoosterManager.availableArmor;
	}

	private void CheckMiniMapState()
	{
		// On Android the map is hidden whenever no finger touches the screen, so it stays visible
		// only while a touch is held.
		if (Application.platform == RuntimePlatform.Android && Input.touchCount == 0)
		{
			minimapMap.SetActive(false);
		}
	}

	public void PlayClick() 
	{
		SFXManager.instance.PlayClickSFX();
	}
}
