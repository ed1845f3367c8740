/*
 * Hit spawns a copy of the prefab at this object's position.
 */
using UnityEngine;

public class BloodControl : MonoBehaviour
{
    public GameObject pref;

    public void Hit()
    {
        GameObject newBlood = Instantiate(pref);
        newBlood.transform.position = transform.position;
    }
}
