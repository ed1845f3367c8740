using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Flashes the shared material red and back over flickDuration, half each way.
/// </summary>
public class CharacterHit : MonoBehaviour
{
    public Material material;
    private Color defColor;
    private Color redColor;
    public float flickDuration = 1.0f;

    private void Awake()
    {
        defColor = Color.white;
        redColor = Color.red;
    }

    private void OnDisable()
    {
        // Resets the colour on disable, since the material is shared and a flash cut short would
        // leave it tinted.
        material.SetColor("_Color", defColor);
    }

    public void Flick()
    {
        // Starting again restarts the flash from white, so hits close together do not stack up.
        StopCoroutine("FlickAsync");
        StartCoroutine("FlickAsync");
    }

    IEnumerator FlickAsync()
    {
        float time = 0.0f;
        float halfDuration = flickDuration / 2.0f;
        float step;
        Color color;

        while (time < 1.0f)
        {
            step = Time.deltaTime / halfDuration;
            color = Color.Lerp(defColor, redColor, time);
            material.SetColor("_Color", color);
            time += step;
            yield return null;
        }

        time = 0.0f;

        while(time < 1.0f)
        {
            step = Time.deltaTime / halfDuration;
            color = Color.Lerp(redColor, defColor, time);
            material.SetColor("_Color", color);
            time += step;
            yield return null;
        }
    }
}
