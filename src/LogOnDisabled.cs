/*
 * Logs the object's name to the console each time it is enabled or disabled.
 */
using UnityEngine;

public class LogOnDisabled : MonoBehaviour
{
    private void OnEnable()
    {
        Debug.Log("Object " + gameObject.name + " enabled");
    }
    private void OnDisable()
    {
        Debug.Log("Object " + gameObject.name + " disabled");
    }
}
