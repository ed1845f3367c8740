/*
 * Raises inspector-assigned UnityEvents when a Player-tagged collider enters or leaves this
 * trigger, so scene objects can react without code.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerReactor : MonoBehaviour
{
    public UnityEvent OnPlayerEnter;
    public UnityEvent OnPlayerExit;

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        OnPlayerEnter?.Invoke();
    }

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        OnPlayerExit?.Invoke();
    }
}
