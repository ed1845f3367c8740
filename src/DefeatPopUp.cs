/*
 * A game-over popup that can offer one last chance. On opening, it shows the last-chance button
 * only while save-me is unused and no boss is initialized, and it plays the game-over sound when
 * the button is not active. The button resets time scale to 1. It then activates the save-me
 * system directly in the pro version, or otherwise requests an unskippable last-chance video. The
 * ad icon is hidden in the pro version.
 */
using UnityEngine;
using UnityEngine.UI;

public class DefeatPopUp : GameOverPopUp
{
	public static DefeatPopUp inst;
	
	[Space(6)]
	public Button lastChanceBtn;
	public Image adsIcon;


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
		SetupScreen();	
	}
	
	private void SetupScreen()
	{
		var canShowVideo = !GameManager.isProVersion;
		adsIcon.gameObject.SetActive(canShowVideo);
	}

	public void lastChanceBtnClick() 
	{
		close();
		Time.timeScale = 1;
		SFXManager.instance.PlayClickSFX();
		if (GameManager.isProVersion) 
		{
			PlayLastChance();
		}
		else
		{
			ADSManager.instance.ShowUnskippedVideo(ADSResult.LastChanceReward);
		}
	}

	private void PlayLastChance()
	{
		SaveMeSystem.instance.SetActive(true);
	}

	public override void open()
	{
		Setup();
		base.open();
	}

	private void Setup()
	{
		lastChanceBtn.gameObject.SetActive(CanShowLastHopeBtn());
		if (!lastChanceBtn.gameObject.activeInHierarchy)
		{
			SFXManager.instance.PlayGameOverSFX();
		}
	}

	private bool CanShowLastHopeBtn()
	{
		return LastHopeNotUsed() && NotBossRoom();
	}

	private bool LastHopeNotUsed()
	{
		return !SaveMeSystem.alreadyUsed;
	}

	private bool NotBossRoom()
	{
		return !MegaBro.isInitialized;
	}
}
