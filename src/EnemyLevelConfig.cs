/*
 * Component exposing an EnemyType value that is set in the Unity inspector.
 */
using UnityEngine;

public class EnemyLevelConfig : MonoBehaviour
{
    public EnemyType type;
}
