/*
 * Shows a robot speech line the first time the player enters this trigger, and stores that under
 * prefKey in PlayerPrefs so it does not repeat in later sessions. Awake reads the flag with a
 * default of false, and a successful entry sets it in memory and in the prefs.
 */
using UnityEngine;

public class InteractableObject_Tutorial : MonoBehaviour
{
    public string prefKey;
    public string roboSpeechCode;

    private bool isUsed;

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        isUsed = Loader.LoadBool(prefKey, false);
    }

    private void OnTriggerEnter(Collider other)
    {
        // Once isUsed is true, later entries do nothing, including in the same session.
        if (CanShow(other))
        {
            ShowSpeech();
            RememberTutorialComplete();
        }
    }

    private bool CanShow(Collider collider)
    {
        return !isUsed && IsItPlayer(collider);
    }

    private bool IsItPlayer(Collider collider)
    {
        return collider.CompareTag("Player");
    }

    private void ShowSpeech()
    {
        RoboTraderSpeaker.instance.SayDuration(roboSpeechCode);
        isUsed = true;
    }

    private void RememberTutorialComplete()
    {
        PlayerPrefs.SetInt(prefKey, 1);
    }

    /// <summary>
    /// Unity also calls a method named Reset when the component is added or reset in the Inspector,
    /// so the key is cleared then as well.
    /// </summary>
    [ContextMenu("Reset tutorial info")]
    private void Reset()
    {
        PlayerPrefs.DeleteKey(prefKey);
        Debug.Log($"Pref key \"{prefKey}\" was deleted");
    }
}
