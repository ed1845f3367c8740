using UnityEngine;

/// <summary>
/// Holds the skin type and where its weapon is attached.
/// </summary>
public class CharacterSkin : MonoBehaviour
{
    public CharacterSkinType skinType;
    public Transform weaponContainer;
}
