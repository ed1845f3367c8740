/*
 * Plays the player's death. Death hides the listed objects and spawns a death effect that is
 * removed after 1.5 seconds; one second after Death, time is frozen and playerDeadEvent is raised.
 * Rebirth only reactivates the objects. Only one instance is kept.
 */
using System;
using UnityEngine;

public class DeathManager : MonoBehaviour
{

    public GameObject[] objsToDeactivate;
    public GameObject deathFX_Pref;

    public static event Action playerDeadEvent;
    public static DeathManager instance = null;

    private void Awake()
    {
        if (instance)
        {
            Destroy(this);
            return;
        }

        instance = this;
    }

    public void Death()
    {
        SetActiveObjs(false);
        GameObject fx = Instantiate(deathFX_Pref);
        fx.transform.position = transform.position;
        Destroy(fx, 1.5f);
        Invoke("DeathDelay", 1f);
    }

    void DeathDelay()
    {
        // timeScale is left at zero; nothing in this class restores it.
        Time.timeScale = 0f;

        if (playerDeadEvent != null)
        {
            playerDeadEvent();
        }
    }

    void SetActiveObjs(bool state)
    {
        for (int i = 0; i < objsToDeactivate.Length; i++)
        {
            objsToDeactivate[i].SetActive(state);
        }
    }

    public void Rebirth()
    {
        SetActiveObjs(true);
    }
}
