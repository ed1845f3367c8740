using UnityEngine;

// Walk/idle animation and facing of the trader robot (RoboTrader).
public class RoboTraderAnimController : MonoBehaviour
{
    public Animator anim;

    // RoboTrader may start resting (OnEnable) before this Awake has run.
    public bool isInitialized { get; private set; }

    private void Awake()
    {
        isInitialized = anim != null;
    }

    public void WalkAnim()
    {
        anim.SetBool("walk", true);
    }

    public void IdleAnim()
    {
        anim.SetBool("walk", false);
    }

    // Turns to face the direction on the floor plane; its height is ignored.
    public void Rotate(Vector3 direction)
    {
        direction.y = 0;

        if (direction == Vector3.zero)
        {
            return;
        }

        transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
    }
}
