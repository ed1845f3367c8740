using UnityEngine;

/// <summary>
/// Behavior of shot to target in enemies classes
/// </summary>
public abstract class ShotBehavior
{
    public Transform muzzle;
    public EnemyBullet bulletPref;

    protected Transform target;
    
    /// <summary>
    /// Выстрел
    /// </summary>
    public abstract void Shot();

    /// <summary>
    /// Shots aim at the current target; until this is called the target is null.
    /// </summary>
    public void SetTarget(Transform _target)
    {
        target = _target;
    }
    protected EnemyBullet CreateBullet()
    {
        // Each shot creates a new bullet instance from the prefab, with no pooling.
        return GameObject.Instantiate(bulletPref);
    }

    public ShotBehavior GetBehavior()
    {
        return this;
    }

    /// <summary>
    /// Обработчик поведения выстрела
    /// </summary>
    public virtual void UpdateBehavior()
    {
    }
}
