/*
 * Shows and persists the gun skin. In Start, Load reads the saved WeaponSkinType name from
 * PlayerPrefs and reverts to DefaultDoubleBarrel unless the skin is purchased or rented. Switch
 * then sets the gun sprite, applies the weapon booster, saves and raises OnWeaponChanged, in that
 * order. Unlike SkinManager_Character, a newer instance replaces the older one.
 */
using UnityEngine;

public class SkinManager_Weapon : MonoBehaviour
{

  public SpriteRenderer gunSpriteRender;

  [Space(6)]
  public Sprite defaultSprite;
  public Sprite croneSprite;
  public Sprite goldenRushSprite;
  public Sprite ladiesManSprite;
  public Sprite bazookaSprite;

  [HideInInspector]
  public WeaponSkinType currentWeaponSkinType;

  private string prefsKey = "WEAPON_SKIN";

  public static event WeaponChanged OnWeaponChanged;

  public static SkinManager_Weapon instance = null;

  public delegate void WeaponChanged(WeaponSkinType newSkinType);

  private void Awake()
  {
    // The new instance destroys the previous one's component and takes over, so the latest Awake
    // wins.
    if (instance != null)
    {
      Destroy(instance);
    }

    instance = this;
  }

  void Save()
  {
    PlayerPrefs.SetString(prefsKey, currentWeaponSkinType.ToString());
  }

  void Start()
  {
    Load();
  }

  void Load()
  {
    if (!PlayerPrefs.HasKey(prefsKey))
    {
      PlayerPrefs.SetString(prefsKey, WeaponSkinType.DefaultDoubleBarrel.ToString());
    }

    string keyValue = PlayerPrefs.GetString(prefsKey);
    // Enum.Parse throws when the stored text names no WeaponSkinType member.
    WeaponSkinType skinType = (WeaponSkinType)System.Enum.Parse(typeof(WeaponSkinType), keyValue);
    skinType = CheckLegalityOfSkin(skinType);
    Switch(skinType);
  }

  WeaponSkinType CheckLegalityOfSkin(WeaponSkinType skinType)
  {
    // player has no item with this type
    if (skinType != WeaponSkinType.DefaultDoubleBarrel)
    {
      bool isPurchased = ShopBase.instance.IsWeaponPurchased(skinType);
      bool isRented = WeaponRentManager.instance.IsRented(skinType);

      if (!isPurchased && !isRented)
      {
        skinType = WeaponSkinType.DefaultDoubleBarrel;
      }
    }

    return skinType;
  }

  public void Switch(WeaponSkinType type)
  {
    currentWeaponSkinType = type;
    gunSpriteRender.sprite = GetSkinSpriteByType(type);
    ApplyWeaponBooster();
    Save();
    // Subscribers are notified last, after the booster and the save have run.
    NotifyAboutNewWeaponSkin();
  }

  Sprite GetSkinSpriteByType(WeaponSkinType weaponSkinType)
  {
    switch (weaponSkinType)
    {
      case WeaponSkinType.Bazooka:
        return bazookaSprite;

      case WeaponSkinType.Crone:
        return croneSprite;

      case WeaponSkinType.GoldenRush:
        return goldenRushSprite;

      case WeaponSkinType.LadiesMan:
        return ladiesManSprite;

      // DefaultDoubleBarrel and any type without a case show defaultSprite.
      default:
        return defaultSprite;
    }
  }

  void ApplyWeaponBooster()
  {
    // Skipped outside play mode; in play mode WeaponBoosters.instance must exist.
    if (!Application.isPlaying) { return; }

    WeaponBoosters.instance.SetWeaponBooster(currentWeaponSkinType);
  }

  void NotifyAboutNewWeaponSkin()
  {
    if (OnWeaponChanged != null)
    {
      OnWeaponChanged(currentWeaponSkinType);
    }
  }
}
