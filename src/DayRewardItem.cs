/*
 * Represents one day tile of the daily reward strip. It drives its animator through the default,
 * taken, pulse and click triggers and fills its texts once localization reports that it is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayRewardItem : MonoBehaviour
{
	public Animator animator;
	[Space(6)]
	public int 		dayNumb;
	public Text		dayTitle;
	//optional
	public string						idForRent;
	public int							rentDurationNumb;
	public Text							rentValue;
	
	private const string DEFAULT_STATE 	= "default";
	private const string TAKEN_STATE 	= "taken";
	private const string PULSE_STATE 	= "pulse";
	private const string CLICK			= "click";


	void OnEnable() {
		SignOnLocalizatorInitializedEvent();
	}

	private void SignOnLocalizatorInitializedEvent()
	{
		LocalizationDictionary.OnLocalizatorInitialized += Translate;
	}

	private void UnsignOnLocalizatorInitializedEvent()
	{
		LocalizationDictionary.OnLocalizatorInitialized -= Translate;		
	}

	/// <summary>
	/// Runs once per subscription because it first unsubscribes itself. It sets the title to the
	/// localized day word plus dayNumb. When rentValue is assigned, it also writes rentDurationNumb
	/// followed by the word looked up by idForRent.
	/// </summary>
	private void Translate()
	{
		UnsignOnLocalizatorInitializedEvent();
		dayTitle.text = LocalizationDictionary.GetWords("ID_DAY") + " " + dayNumb;
		if (rentValue != null) 
		{
			rentValue.text = rentDurationNumb + " " + LocalizationDictionary.GetWords(idForRent);
		}
	}

	public void ShowDefault()
	{
		SetTrigger(DEFAULT_STATE);
	}

	public void ShowTaken()
	{
		SetTrigger(TAKEN_STATE);
	}

	public void ShowPulse()
	{
		SetTrigger(PULSE_STATE);
	}

	private void SetTrigger(string triggerName)
	{
		animator.SetTrigger(triggerName);
	}

	public void ClickAnim()
	{
		SetTrigger(CLICK);
	}
}
