/*
 * Shows localized robot speech in a bubble, either until hidden through Say or for duration
 * seconds through SayDuration. A coroutine started by name waits out the duration and then hides
 * the bubble. A new timed line stops the running one first, so the new text gets the full
 * duration. The static instance is whichever object ran Awake last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RoboTraderSpeaker : MonoBehaviour
{
    public static RoboTraderSpeaker instance;

    public GameObject bubleCloud;
    public Text bubleCloudTextField;
    private Canvas roboCanvas;

    public float duration = 5.0f;

    public bool isSpeaking { get; private set; }

    private void Awake()
    {
        CreateSingleton();
        Initialize();
    }

    private void CreateSingleton()
    {
        instance = this;
    }

    private void Initialize()
    {
        roboCanvas = bubleCloudTextField.gameObject.GetComponentInParent<Canvas>();
    }

    public void Say(string text)
    {
        ActivateCloud();
        bubleCloudTextField.text = LocalizationDictionary.GetWords(text);
    }

    private void ActivateCloud()
    {
        bubleCloud.SetActive(true);
    }

    public void SayDuration(string text)
    {
        // Without this, the older timer would hide the new line early.
        if (isSpeaking)
        {
            StopCooldown();
        }

        Say(text);
        StartCooldown();
    }

    private void StartCooldown()
    {
        isSpeaking = true;
        // Started by name so StopCoroutine with the same name can cancel it.
        StartCoroutine(nameof(SpeechCooldown));
    }

    private IEnumerator SpeechCooldown()
    {
        yield return new WaitForSeconds(duration);
        StopCooldown();
    }

    private void StopCooldown()
    {
        // Runs both on timeout and on interruption. In SayDuration, Say reopens the hidden bubble
        // right after.
        StopCoroutine(nameof(SpeechCooldown));
        isSpeaking = false;
        DeactivateCloud();
    }

    /// <summary>
    /// Hides the bubble only, leaving isSpeaking and any running timer unchanged.
    /// </summary>
    public void DeactivateCloud()
    {
        bubleCloud.SetActive(false);
    }
}
