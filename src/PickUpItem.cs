/*
 * Deactivates baseGO and plays the optional sound whenever a collider tagged Player stays in this
 * trigger; PickUp is virtual so subclasses can extend it.
 */
using UnityEngine;

public class PickUpItem : MonoBehaviour
{
    public GameObject baseGO;
    public AudioClip pickUpSFX;

    private void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PickUp();
        }
    }

    public virtual void PickUp()
    {
        baseGO.SetActive(false);
        if (pickUpSFX != null)
        {
            SFXManager.PlaySFX(pickUpSFX);
        }
    }
}
