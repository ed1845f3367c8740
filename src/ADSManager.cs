/*
 * Shows Unity Ads videos and pays out in-game rewards after them. A caller passes an ADSResult tag
 * to ShowSkippedVideo or ShowUnskippedVideo, which stores it in lastResult. The ad's result
 * callback then routes to Reward or ADSFailed, and both switch on that stored tag to call the
 * matching popup or system singleton. In WithoutADS mode no ad is shown and Reward runs at once.
 * Start initializes the ads SDK with testID or workID depending on mode, so the mode set in the
 * Inspector picks the game ID.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ADSManager : MonoBehaviour
{
    /// <summary>
    /// Singleton set in Awake; a second ADSManager destroys only its own component, not its
    /// GameObject, and the first stays in place.
    /// </summary>
    public static ADSManager instance = null;

    public int testID;
    public int workID;

    [Space(6)]
    public ADSManagerWorkMode mode;

    /// <summary>
    /// Reward tag of the ad in progress; only one is held, so a new request before the callback
    /// overwrites the earlier tag.
    /// </summary>
    private ADSResult lastResult;

    private void Awake()
    {
        if(instance != null)
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    private void Start()
    {
        switch(mode)
        {
            case ADSManagerWorkMode.WithoutADS:
                break;
            case ADSManagerWorkMode.ADS_TestMode:
                Advertisement.Initialize(testID.ToString());
                break;
            case ADSManagerWorkMode.ADS_WorkMode:
                Advertisement.Initialize(workID.ToString());
                break;
        }
    }

    public void ShowSkippedVideo(ADSResult _result)
    {
        lastResult = _result;

        if (mode == ADSManagerWorkMode.WithoutADS)
        {
            Reward();
            return;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        // With no placement id this shows the SDK's default placement, while ShowUnskippedVideo
        // names the rewardedVideo placement.
        Advertisement.Show(options);
    }

    public void ShowUnskippedVideo(ADSResult _result)
    {
        lastResult = _result;

        if (mode == ADSManagerWorkMode.WithoutADS)
        {
            Reward();
            return;
        }

        ShowOptions options = new ShowOptions();
        options.resultCallback = HandleShowResult;

        Advertisement.Show("rewardedVideo", options);
    }

    /// <summary>
    /// Skipped ads pay nothing and call neither Reward nor ADSFailed, so lastResult keeps its tag
    /// until the next request.
    /// </summary>
    public void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Debug.Log("Video completed - Offer a reward to the player");

            Reward();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            Debug.LogError("Video failed to show");

            ADSFailed();
        }
    }

    private void Reward()
    {
        // Several tags have empty cases and pay nothing here, and any tag not listed also falls
        // through without effect.
        switch (lastResult)
        {
            case ADSResult.TVReward:
                TV.instance.SucceedAD();
                break;
            case ADSResult.DoubleKMFReward:
                break;
            case ADSResult.WheelLuckReward:
                break;
            case ADSResult.SaveCheckPointReward:
                SaveProgressPopUp.inst.onSuccessfulPaymentOrAd();
                break;
            case ADSResult.LoadCheckPointReward:
                break;
            case ADSResult.LastChanceReward:
                SaveMeSystem.instance.SetActive(true);
                break;
            case ADSResult.SaveMoneyReward:
                BankInMethodPopUp.inst.RewardAD();
                break;
        }

        // Cleared after paying, so a second callback for the same ad finds None and pays nothing;
        // ADSFailed does not clear it.
        lastResult = ADSResult.None;
    }

    private void ADSFailed()
    {
        // Only the save-checkpoint and last-chance tags react to failure, and LastChanceReward
        // opens SaveMeSystem on failure just as on success.
        switch (lastResult)
        {
            case ADSResult.SaveCheckPointReward:
                SaveProgressPopUp.inst.onPaymentOrAdFail();
                break;
            case ADSResult.LastChanceReward:
                SaveMeSystem.instance.SetActive(true);
                break;
        }
    }
}
