/*
 * Base for world objects the player can use: Activate pauses the game and plays the interact
 * sound, and Deactivate unpauses. Subclasses hook Initialize, which Awake runs after myself is
 * cached.
 */
using UnityEngine;

// If trigger inside item's collider - this gameobject can be activated by player's click
public class ActivatedItemPaused : MonoBehaviour
{
    protected ActivatedItemPaused myself;

    protected virtual void Awake()
    {
        BaseInitialize();
    }

    void BaseInitialize()
    {
        // Holds the component as the base type so subclasses can hand it to popups.
        myself = GetComponent<ActivatedItemPaused>();
        Initialize();
    }

    protected virtual void Initialize() { }

    public virtual void Activate()
    {
        PauseManager.pause();
        MakeActivateSound();
    }

    protected void MakeActivateSound()
    {
        SFXManager.instance.PlayInteractSFX();
    }

    public virtual void Deactivate()
    {
        PauseManager.unpause();
    }
}
