// The home TV: activating it shows a rewarded video; ADSManager calls SucceedAD when it was watched.
public class TV : ActivatedItemPaused
{
    public static TV instance;

    public int rewardKMF = 100;

    protected override void Initialize()
    {
        instance = this;
    }

    public override void Activate()
    {
        // No pause here: a skipped or failed ad never calls back, so nothing would unpause.
        MakeActivateSound();
        ADSManager.instance.ShowUnskippedVideo(ADSResult.TVReward);
    }

    public void SucceedAD()
    {
        MoneyManager.instance.AddKMF(rewardKMF);
        SFXManager.instance.PlayPurchaseSFX();
    }
}
