/*
 * Single sound-effect player: clips set in the inspector play as one-shots on this object's
 * AudioSource at SoundManager.sfxVolume. The static PlaySFX can be called without a reference and
 * skips playback while the source is disabled.
 */
using UnityEngine;

public class SFXManager : MonoBehaviour
{
    public static SFXManager instance = null;

    [SerializeField] private AudioClip interactSFX;
    [SerializeField] private AudioClip uiClickSFX;
    [SerializeField] private AudioClip purchaseItemSFX;
    [SerializeField] private AudioClip purchaseOrGetMoneySFX;
    [SerializeField] private AudioClip applyBulletSFX;
    [SerializeField] private AudioClip continueGameSFX;
    [SerializeField] private AudioClip gameOverSFX;
    [SerializeField] private AudioClip saveInfoSFX;

    private AudioSource source;

    private void Awake()
    {
        if (instance != null)
        {
            // A later duplicate removes only its own component and leaves the first instance in
            // place.
            Destroy(this);
            return;
        }

        instance = this;

        source = GetComponent<AudioSource>();
    }

    public static void PlaySFX(AudioClip clip)
    {
        if (instance == null)
        {
            Debug.LogError("SFX manager was not initialized!");
            return;
        }

        if (!instance.source.enabled)
        {
            return;
        }

        // Volume is read on every call, so a volume change applies from the next effect.
        instance.source.PlayOneShot(clip, SoundManager.sfxVolume);
    }

    public void PlayInteractSFX()
    {
        PlaySFX(interactSFX);
    }

    public void PlayClickSFX()
    {
        PlaySFX(uiClickSFX);
    }

    public void PlayPurchaseSFX()
    {
        PlaySFX(purchaseItemSFX);
    }

    public void PlayPurchaseOrGetMoney()
    {
        PlaySFX(purchaseOrGetMoneySFX);
    }

    public void PlayApplyBulletSFX()
    {
        PlaySFX(applyBulletSFX);
    }

    public void PlayContinueGameSFX()
    {
        PlaySFX(continueGameSFX);
    }

    public void PlayGameOverSFX()
    {
        PlaySFX(gameOverSFX);
    }

    public void PlaySaveInfoSFX()
    {
        PlaySFX(saveInfoSFX);
    }

}
