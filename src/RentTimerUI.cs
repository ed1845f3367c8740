/*
 * Counts down a rental time in whole seconds, once per real-time second, and shows it as hours and
 * minutes. StartTimer restarts the countdown from a new total. The coroutine is started by name
 * and stopped by name in StopTimer and on disable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RentTimerUI : MonoBehaviour
{
    public Text timerText;
    private int secondsLeft;
    private bool isActive;

    public void StartTimer(int _totalSeconds)
    {
        StopTimer();

        secondsLeft = _totalSeconds;
        SetTimeValue();
        StartCoroutine("TimerAsync");
    }
    private void SetTimeValue()
    {
        timerText.text = ConvertToString(secondsLeft);
    }
    /// <summary>
    /// Leftover seconds are dropped. For example, 3725 gives 1 hour with 125 seconds left, so 2
    /// minutes and "01:02"; hours are not capped, so 360000 gives "100:00".
    /// </summary>
    private string ConvertToString(int totalSeconds)
    {
        int totalHours = totalSeconds / (3600);
        int totalMinutes = (totalSeconds - totalHours * 3600) / 60; // оставшиеся секунды делятся на минуты

        string hourStr = ConvertToStringPartOfClock(totalHours);
        string minStr = ConvertToStringPartOfClock(totalMinutes);

        return hourStr + ":" + minStr;
    }

    private string ConvertToStringPartOfClock(int value)
    {
        string strValue = value.ToString();

        if (value < 10)
        {
            strValue = "0" + strValue;
        }

        return strValue;
    }

    /// <summary>
    /// Never ends on its own; each second the value is decremented, then shown, and can go below
    /// zero.
    /// </summary>
    private IEnumerator TimerAsync()
    {
        while (true)
        {
            // A realtime wait, so the countdown keeps going while Time.timeScale is 0.
            yield return new WaitForSecondsRealtime(1f);
            secondsLeft--;
            SetTimeValue();
        }
    }

    private void OnDisable()
    {
        StopTimer();
    }
    public void StopTimer()
    {
        StopCoroutine("TimerAsync");
    }
}
