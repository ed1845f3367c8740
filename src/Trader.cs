// The trader's interactable in the home: activating it pauses and opens the shop; ShopPopUp calls
// Deactivate when it closes, which unpauses.
public class Trader : ActivatedItemPaused
{
    public static Trader inst;

    protected override void Initialize()
    {
        inst = this;
    }

    public override void Activate()
    {
        base.Activate();
        ShopPopUp.instance.open();
    }
}
