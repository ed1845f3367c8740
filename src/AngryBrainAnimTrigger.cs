using UnityEngine;

/// <summary>
/// Прицепленный к одному объекту с моделью-анимацией, вызывает какую-нибудь функцию при окончании какой-нибудь анимации
/// </summary>
public class AngryBrainAnimTrigger : MonoBehaviour
{
	public AngryBrain baseController;
    public AngryBrainAnimControl animControl;

    public void ShotEvent()
    {
        // Called by an animation event, so the bullet appears on the attack frame.
        baseController.Shot();
    }

    public void DeathEvent()
    {
        animControl.PlayDeathProceed();
    }

}
