/*
 * Keeps a slug's list of nearby enemies in step with a sphere trigger. Objects tagged Enemy that
 * enter are added to the owning SadSlug, those that leave are removed, and each change can be
 * logged for debugging.
 */
using UnityEngine;

public class EnemyRadarSadSlug : MonoBehaviour
{
    public SadSlug baseSadSlug;
    public float raduis;
    [Space(6)]
    public bool isDebug = false;

    private SphereCollider col;

    #region UNITY METHODS:

    private void Awake()
    {
        col = GetComponent<SphereCollider>();
        // The radius is taken from the inspector field, so whatever radius the collider had in the
        // scene is overwritten on wake.
        col.radius = raduis;
    }

    #endregion UNITY METHODS:

    #region PROPERTY METHODS:

    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Enemy"))
        {
            return;
        }

        // The tagged collider may sit on a child, so the Enemy is looked up on it or its parents.
        Enemy e = other.GetComponentInParent<Enemy>();
        if (e == null)
        {
            return;
        }

        baseSadSlug.AddEnemy(e);

        Log(e.name + " added to list");
    }

    private void OnTriggerExit(Collider other)
    {
        
        if (!other.CompareTag("Enemy"))
        {
            return;
        }

        Enemy e = other.GetComponentInParent<Enemy>();
        if (e == null)
        {
            return;
        }

        baseSadSlug.RemoveEnemy(e);

        Log(e.name + " remove from list");
    }

    private void Log(string line)
    {
        if (isDebug)
        {
            Debug.Log(line);
        }
    }

    #endregion PROPERTY METHODS
}
