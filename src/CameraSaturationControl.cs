using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnitySampleAssets.ImageEffects;

/// <summary>
/// Fades screen saturation to grey and back through the colour-correction curves.
/// </summary>
[RequireComponent(typeof(ColorCorrectionCurves))]
public class CameraSaturationControl : MonoBehaviour
{
    public static CameraSaturationControl instance = null;

    private ColorCorrectionCurves curves;
    public float fadeDuration = 1.0f;
    public float unfadeDuration = 1.0f;

    private void Awake()
    {
        if (instance != null)
        {
            // Removes only the extra component; the first instance keeps control.
            Destroy(this);
            return;
        }

        instance = this;
        curves = GetComponent<ColorCorrectionCurves>();
    }

    private void OnEnable()
    {
        curves.saturation = 1.0f;
    }

    public void Fade()
    {
        StopAllCoroutines();
        // Starting by name lets StopAllCoroutines cancel a fade in progress, so Fade and Unfade
        // can interrupt each other.
        StartCoroutine("WorkAsync", 0);
    }

    public void Unfade()
    {
        StopAllCoroutines();
        StartCoroutine("WorkAsync", 1);
    }

    IEnumerator WorkAsync(float targetSaturation)
    {
        float time = 0.0f;
        float step;
        float startSaturation = curves.saturation;

        while (time < 1.0f)
        {
            // Fading to grey (0) takes fadeDuration; back to colour takes unfadeDuration.
            step = Time.deltaTime / (targetSaturation < 1 ? fadeDuration : unfadeDuration);
            // Lerps from the saturation at start, so an interrupted fade carries on smoothly from
            // where it stopped.
            curves.saturation = Mathf.Lerp(startSaturation, targetSaturation, time);
            time += step;
            yield return null;
        }

        curves.saturation = targetSaturation;
    }
}
