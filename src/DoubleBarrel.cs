/*
 * Single-instance weapon that fires pooled bullets from a muzzle. Each shot first raycasts for a
 * nearby wall, then takes a free bullet from BulletProperties, places it at the muzzle, launches
 * it and plays the body animation. Only the parameterless overload plays a dry-shot sound when no
 * bullet is free.
 */
using UnityEngine;

public class DoubleBarrel : MonoBehaviour
{
    public static DoubleBarrel instance = null;
    public static bool isInitialized;

    public Control control;
    public Transform muzzle;
    public BodyRotationAnim bodyAnim;
    public LayerMask wallMask;
    [Space(6)]
    public AudioClip dryShotSFX;

    public float minDistanceToWall = 0.5f;

    private void Awake()
    {
        CreateSingleton();
        // Set even on a duplicate that destroys itself; cleared only when the instance itself is
        // destroyed.
        isInitialized = true;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
            isInitialized = false;
        }
    }

    void CreateSingleton()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }

    public void Shot()
    {
        if (muzzle == null)
        {
            Debug.Log("Cant shoot without muzzle. Muzzle is NULL.");
            return;
        }

        if (CheckWall())
        {
            return;
        }

        // A null result is treated as an empty pool.
        Bullet bullet = BulletProperties.instance.GetAvailable();

        if (bullet == null)
        {
            SFXManager.PlaySFX(dryShotSFX);
            return;
        }

        bullet.transform.position = muzzle.position;
        bullet.Shot(muzzle.forward);

        // Animation
        if (bodyAnim != null)
        {
            bodyAnim.Shot();
        }

    }

    /// <summary>
    /// Fires in a given direction; it expects muzzle to be set and stays silent when no bullet is
    /// free.
    /// </summary>
    public void Shot(Vector3 _direction)
    {
        if (CheckWall())
        {
            return;
        }

        Bullet bullet = BulletProperties.instance.GetAvailable();

        if (bullet == null)
        {
            return;
        }

        bullet.transform.position = muzzle.position;
        bullet.Shot(_direction);

        // Animation
        if (bodyAnim != null)
        {
            bodyAnim.Shot();
        }

    }

    bool CheckWall()
    {
        // Casts from the player's position, not the muzzle, along muzzle.forward for
        // minDistanceToWall against wallMask. For example, a wall 0.3 units ahead with the default
        // 0.5 blocks the shot.
        if (Physics.Raycast(control.transform.position, muzzle.forward, minDistanceToWall, wallMask.value))
        {
            return true;
        }

        return false;
    }
}
