using UnityEngine;

/// <summary>
/// Радар, что обнаруживает игрока по близости и умеет сканировать окружение.
/// </summary>
public class PlayerRadar : MonoBehaviour
{
    public Enemy baseEnemy;
    /// <summary>
    /// The mask field holds a bitmask; the default of 9 covers layers 0 and 3.
    /// </summary>
    public LayerMask playerMask = 9;
    public float radius = 1f;
    [Space(6)]
    public bool isDebug = false;

    private SphereCollider sCollider;

    #region UNITY METHODS:

    private void Awake()
    {
        sCollider = GetComponent<SphereCollider>();
        sCollider.radius = radius;
    }

    #endregion UNITY METHODS

    #region PUBLIC METHODS:

    public void Scan()
    {
        // Scan reads the radius field, not the collider, so changing the radius after Awake still
        // affects scans.
        Collider[] cols = Physics.OverlapSphere(transform.position, radius, playerMask.value);
        for (int i = 0; i < cols.Length; i++)
        {
            // Only the first collider tagged Player becomes the target; the rest are ignored.
            if (cols[i].CompareTag("Player"))
            {
                baseEnemy.SetTarget(cols[i].transform);
                return;
            }
        }
    }

    #endregion PUBLIC METHODS:

    /// <summary>
    /// В момент пересечения с игроком устанавливает его в качестве цели.
    /// РАБОТАЕТ ТОЛЬКО С КОЛЛАЙДЕРА И ГЕОМЕТРИЕЙ В ПОДОБЪЕКТЕ!!!
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {        
        // Entering the trigger goes through the delayed SetTarget, like Scan does.
        if (other.CompareTag("Player"))
        {
            baseEnemy.SetTarget(other.transform);
            Log("Player triggered by: " + baseEnemy.name);
            return;
        }
    }

    /// <summary>
    /// Дебаг
    /// </summary>
    private void Log(string line)
    {
        if (isDebug)
        {
            Debug.Log(line);
        }
    }
}
