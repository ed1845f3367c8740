/*
 * Shows a countdown ring that empties over duration seconds, then raises the static completion
 * event and closes itself. Awake stores the latest instance in the static field and Show starts
 * the coroutine. close hides the screen through doneOut and stops the coroutine, which was started
 * by name so it can also be stopped by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastChanceScreen : UiScreen
{
    public delegate void LastChanceTimerComplete(); // Делегат (указатель на функцию)
    public static LastChanceScreen instance;

    public static event LastChanceTimerComplete OnLastChanceTimerComplete; // Событие, вызываемое в определенный момент

    public GameObject baseObject;
    public Image timerCircle;
    public float duration = 5f;

    private void Awake()
    {
        CreateSingleton();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    [ContextMenu("Show")]
    public void Show() // сделали доступным для других скриптов и классов
    {
        baseObject.SetActive(true);
        StartTimer();
    }
    private void StartTimer()
    {
        StartCoroutine("TimerAsync");
    }
    /// <summary>
    /// timer runs from 0 to 1 in steps of deltaTime/duration, so with duration 5 the ring drains in
    /// about five seconds of scaled time and stalls while Time.timeScale is 0. The fill is set only
    /// after each frame's yield.
    /// </summary>
    private System.Collections.IEnumerator TimerAsync()
    {
        float timer = 0;
        while (timer < 1)
        {
            yield return null;
            timerCircle.fillAmount = Mathf.Lerp(1, 0, timer);
            timer += Time.deltaTime / duration;
        }
        timerCircle.fillAmount = 0;
        NotifyAboutCompletingTimer();
        close();
    }
    /// <summary>
    /// Subscribers are notified before close runs, so the screen is still shown while they react.
    /// </summary>
    private void NotifyAboutCompletingTimer()
    {
        if (OnLastChanceTimerComplete != null)
        {
            OnLastChanceTimerComplete();
        }
    }
    /// <summary>
    /// True once any instance has run Awake.
    /// </summary>
    public static bool isInitialized
    {
        get
        {
            return instance != null;
        }
    }

    public override void close()
    {
        doneOut();
        Stop();
    }

    private void Stop()
    {
        StopCoroutine("TimerAsync");
    }
}
