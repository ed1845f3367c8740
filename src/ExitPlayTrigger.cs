/*
 * Usable exit: opens the level scheme popup with the interact sound, without pausing.
 */
using UnityEngine;

public class ExitPlayTrigger : ActivatedItemPaused
{
    public string sceneName;
    
    public override void Activate()
    {
        LevelSchemePopup.instance.open();
        MakeActivateSound();
    }
}
