/*
 * Raises playerContactedEvent with the Control found on the parent of any entering collider tagged
 * Player.
 */
using System;
using UnityEngine;

public class PlayerContact : MonoBehaviour
{
    public event Action<Control> playerContactedEvent;

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            var player = other.transform.parent.GetComponent<Control>();

            if (playerContactedEvent != null)
            {
                playerContactedEvent(player);
            }
        }
    }
}
