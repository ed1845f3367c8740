/*
 * Raises parameterless C# events when a Player-tagged collider enters or leaves this trigger, so
 * other components such as RoboTrader can react without their own trigger callbacks.
 */
using UnityEngine;

public class HighlightedItem : MonoBehaviour
{
    public delegate void TriggerZoneEntered();
    public delegate void TriggerZoneExited();

    public event TriggerZoneEntered OnTriggerZoneEntered;
    public event TriggerZoneExited OnTriggerZoneExited;

    protected void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }
        
        OnTriggerZoneEntered?.Invoke();
    }

    protected void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }
        
        OnTriggerZoneExited?.Invoke();
    }
}
