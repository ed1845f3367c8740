using UnityEngine;

/// <summary>
/// Asset that holds per-type bullet settings: prefab, range, damage and display data.
/// </summary>
[CreateAssetMenu(fileName = "BulletProperties", menuName = "ScrObjects/BulletProperties")]
public class BulletPropertiesScrOb : ScriptableObject
{
    public BulletType type;
    public GameObject pref;
    public bool isRicochet;
    public float distance;
    [Space(6)]
    public Sprite icon;
    public string showName;
    [Space(6)]
    public int damage;
}
