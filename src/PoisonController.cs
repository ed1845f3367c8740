/*
 * Tints a mob with a poison color for a given time. While the mob is alive, it also spawns a smoke
 * effect on the mob that lasts as long, and a one-off damage effect when that time ends.
 * StartPoison restarts the tint coroutine, so the tint runs from the latest call. Stop resets the
 * color and cancels the pending damage effect.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Растворение и обесцвечивание моба при разложении + эффекты если урон дамажит
/// </summary>
public class PoisonController : MonoBehaviour
{
    /// <summary>
    /// Дымчик такой.
    /// </summary>
    public GameObject fxPref;
    public GameObject fxDamagePref;
    
    /// <summary>
    /// Цвет впитывания разложения
    /// </summary>
    public Color poisonColor = Color.green;

    private MaterialColorizer colorizer;
    private GameObject fx;

    /// <summary>
    /// Враг у которого есть жизни как минимум
    /// </summary>
    private Enemy baseEnemy;
    private float poisonDuration;

    #region UNITY METHODS:

    private void Awake()
    {
        Initialize();
    }

    #endregion UNITY METHODS

    #region CUSTOM METHODS:

    private void Initialize()
    {
        colorizer = GetComponentInChildren<MaterialColorizer>();
        baseEnemy = GetComponent<Enemy>();
    }

    public void StartPoison(float duration)
    {
        // Kept in a field because the coroutine is started by name, which passes no argument.
        poisonDuration = duration;
        StopCoroutine("PoisonAsync");
        StartCoroutine("PoisonAsync");
        ShowFX(duration);
    }

    private IEnumerator PoisonAsync()
    {
        colorizer.SetColor(poisonColor);
        yield return new WaitForSeconds(poisonDuration);
        colorizer.ResetColor();
    }

    private void ShowFX(float duration)
    {
        if(baseEnemy.isAlive)
        {
            // Parented to the mob so the smoke follows it; the delayed Destroy removes it when the
            // poison time ends.
            fx = GameObject.Instantiate(fxPref, transform.position, transform.rotation, transform);
            Destroy (fx, duration);
            Invoke("CreateDamageFX", duration);
        }
    }

    private void CreateDamageFX()
    {
        GameObject.Instantiate(fxDamagePref, transform.position, transform.rotation);
    }

    public void Stop()
    {
        colorizer.ResetColor();
        CancelInvoke("CreateDamageFX");

    }
    #endregion CUSTOM METHODS
}
