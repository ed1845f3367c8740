/*
 * Its OK button stores the agreement and continues the main menu's start flow. Initialize has to
 * be called from outside; it sets the singleton and loads the flag, which defaults to false.
 */
using UnityEngine;

public class GDPRScreen : UiScreen
{
	public static GDPRScreen instance;
	
	public string url;
	
	//PlayerPrefs agreement key
	private const string PREF_KEY_GDPR_AGREE = "GDPR_AGREE";


	public static bool didAgreement
	{
		get; private set;
	}

	public void Initialize()
	{
		CreateSingleton();
		didAgreement = DidAgreement();
	}

	private void CreateSingleton()
	{
		instance = this;
	}
	
	private bool DidAgreement()
	{
		return Loader.LoadBool(PREF_KEY_GDPR_AGREE, false);
	}

	public void OnLinkBtnClick()
	{
		Application.OpenURL(url);
	}

	public void OnOkBtnClick()
	{
		didAgreement = true;
		Save();
		close();	
		MainMenuScreen.inst.startBtnClick();
	}
	
	private void Save()
	{
		PlayerPrefs.SetInt(PREF_KEY_GDPR_AGREE, 1);
	}

	/// <summary>
	/// Unity also calls Reset when the component is added or reset in the editor. It deletes only
	/// the stored key, so didAgreement keeps its value until Initialize runs again.
	/// </summary>
	[ContextMenu("Reset agreement")]
	private void Reset()
	{
		PlayerPrefs.DeleteKey(PREF_KEY_GDPR_AGREE);
		Debug.Log("GDPR Agreement resetted");
	}
}
