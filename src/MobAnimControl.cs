using UnityEngine;

/// <summary>
/// Базовый класс для контроля анимаций мобов.
/// </summary>
public class MobAnimControl : MonoBehaviour
{
    /// <summary>
    /// Шаблонная трансформа.
    /// </summary>
    private Transform myTransform;

    /// <summary>
    /// Правый поворот угловой
    /// </summary>
    private Vector3 rightRot = new Vector3(0, 0, 0);

    /// <summary>
    /// Левый поворот угловой
    /// </summary>
    private Vector3 leftRot = new Vector3(0, 180, 0);

    public virtual void Awake()
    {
        myTransform = transform;
    }
    public virtual void PlayIdle()
    {

    }

    public virtual void PlayWalk()
    {

    }

    public virtual void PlayAttack()
    {

    }

    public virtual void PlayDeath()
    {

    }

    public virtual void PlayRebirth()
    {

    }

    public virtual void PlayHit()
    {

    }

    /// <summary>
    /// Поворот налево
    /// </summary>
    public virtual void TurnLeft()
    {
        // Facing is flipped by a 180 degree turn around y, not by scaling.
        myTransform.localEulerAngles = leftRot;
    }

    /// <summary>
    /// Поворот направо
    /// </summary>
    public virtual void TurnRight()
    {
        myTransform.localEulerAngles = rightRot;
    }
}
