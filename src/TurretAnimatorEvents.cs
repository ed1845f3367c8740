/*
 * Event hub for two turret animation moments, wake-up and shot; each Notify method raises its
 * event only when at least one handler is subscribed.
 */
using UnityEngine;

public class TurretAnimatorEvents
{
    public delegate void TurretWokeUp();
    public event TurretWokeUp OnTurretWokeUp;

    public delegate void TurretShooted();
    public event TurretShooted OnTurretShooted;

    public void NotifyAboutWakeUp()
    {
        if(OnTurretWokeUp != null)
        {
            OnTurretWokeUp();
        }
    }

    public void NotifyAboutShooted()
    {
        if(OnTurretShooted != null)
        {
            OnTurretShooted();
        }
    }
}
