/*
 * Routes the activate click to the ActivatedItemPaused on this object or a parent, but only while
 * a Player-tagged collider is inside this trigger.
 */
using UnityEngine;

// Attach this component to child object with compound collider as trigger
public class ActivatedItemTrigger : MonoBehaviour
{
    private ActivatedItemPaused item;
    private void Awake()
    {
        // Checks this object first and then its parents; item stays null if none has the
        // component.
        item = GetComponentInParent<ActivatedItemPaused>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        // Enter and exit must pair up, because a second enter without an exit adds Activate twice
        // and fires the item twice per click.
        InputControl.instance.SetActivatingZone(true, this);
        InputControl.instance.OnActivateClick += Activate;
    }

    

    private void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player"))
        {
            return;
        }

        InputControl.instance.SetActivatingZone(false, this);
        InputControl.instance.OnActivateClick -= Activate;
    }

    void Activate()
    {
        item.Activate();
    }
}
