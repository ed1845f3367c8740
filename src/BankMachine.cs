/// <summary>
/// Usable bank terminal: pauses, plays the sound, then opens the bank popup.
/// </summary>
public class BankMachine : ActivatedItemPaused
{
    // Open bank UI
    public override void Activate()
    {
        base.Activate();
        BankPopup.instance.open();
    }
}
