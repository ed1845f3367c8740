/*
 * Shows the seven-day reward strip and grants the current day's reward once the loader reports the
 * day. Awake checks the item and reward arrays, logging problems only, and subscribes to the
 * loader's static event; Start then requests the time. The first successful result unsubscribes,
 * opens the screen, marks the days and applies the reward at once. A failed result keeps the
 * subscription for a later attempt. Closing plays the day's click animation and closes half a
 * second later.
 */
using UnityEngine;

public class DailyRewardPopup : UiScreen
{
	public static DailyRewardPopup instance;
	public DayRewardItem[]		   dayItems;
	public ScrOb_DailyReward[]	   dayRewards;
	
	private DayRewardItem currentDay;
	private int dayNumbForScreen;


	void Awake() {
		CreateSingleton();
		CheckDayItems();
		SignOnDailyRewardInfoEvent();
	}

	void Start()
	{
		DailyRewardLoader.instance.GetTime();
	}

	void OnDestroy()
	{
		UnsignOnDailyRewardInfoEvent();
	}

	private void CreateSingleton() 
	{
		instance = this;
	}

	private void CheckDayItems()
	{
		bool itHasToBeSevenDays = dayItems.Length == 7;
		if (!itHasToBeSevenDays)
		{
			Debug.LogError("Count of days must be 7 and they should be arranged in ascending order");
		}
		
		bool itHasToBeEqual = dayItems.Length == dayRewards.Length;
		if (!itHasToBeEqual)
		{
			Debug.LogError("Count of days must be equals count of day rewards");
		}
	}

	private void SignOnDailyRewardInfoEvent()
	{
		DailyRewardLoader.OnTimeReceived += OnDailyRewardInfoReceived;
	}

	private void OnDailyRewardInfoReceived(DailyRewardResultArgs e)
	{
		if (!e.success)
		{
			return;
		}
		UnsignOnDailyRewardInfoEvent();
		open();
		//day numb is provided starting from 1 but we start from 0
		dayNumbForScreen = e.dayNumb - 1;
		// For example, day 3 becomes index 2: items 0 and 1 show taken, item 2 pulses, and items 3
		// to 6 show default. The day must lie between 1 and dayItems.Length, or the indexing
		// throws.
		FillRewardScreen();
		ApplyReward();
	}

	private void UnsignOnDailyRewardInfoEvent()
	{
		DailyRewardLoader.OnTimeReceived -= OnDailyRewardInfoReceived;
	}

	private void FillRewardScreen()
	{
		FillTakenDays();
		FillRewardDay();
		FillDefaultDays();
	}

	private void FillTakenDays()
	{
		for (int iDay = 0; iDay < dayNumbForScreen; iDay++)
		{
			dayItems[iDay].ShowTaken();
		}
	}

	private void FillRewardDay()
	{
		dayItems[dayNumbForScreen].ShowPulse();
		currentDay = dayItems[dayNumbForScreen];
	}

	private void FillDefaultDays()
	{
		for (int iDay = NextDay(); iDay < dayItems.Length; iDay++)
		{
			dayItems[iDay].ShowDefault();
		}
	}

	private int NextDay()
	{
		return dayNumbForScreen + 1;
	}

	private void ApplyReward()
	{
		dayRewards[dayNumbForScreen].ApplyReward();
	}

	public override void closePopUpBtnClick()
	{
		currentDay.ClickAnim();
		Invoke("CloseDelay", 0.5f);
	}

	private void CloseDelay()
	{
		base.closePopUpBtnClick();
	}
}
