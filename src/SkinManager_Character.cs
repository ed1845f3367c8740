/*
 * Applies and persists the character skin. Start keeps one instance and then calls Load, which
 * reads the skin name from PlayerPrefs and defaults to Default. Load also falls back to Default
 * when the skin is neither purchased nor rented. Switch copies that skin's sprites onto every body
 * renderer, applies the matching clothes booster and saves the choice. Switch itself does no
 * ownership check; only Load does.
 */
using UnityEngine;

/// <summary>
/// Holds one sprite per body slot; the names pair one-to-one with BodyParts so that ApplySkin can
/// copy slot by slot.
/// </summary>
[System.Serializable]
public class SkinParts
{
  public Sprite armLeft;
  public Sprite armRight;
  public Sprite body;
  public Sprite foot1;
  public Sprite foot2;
  public Sprite handLeft;
  public Sprite handRight;
  public Sprite head;
  public Sprite hip1;
  public Sprite hip2;
  public Sprite leg1;
  public Sprite leg2;
  public Sprite pelvis;
  public Sprite shoulderLeft;
  public Sprite shoulderRight;
  public Sprite shoulderePadLeft;
  public Sprite shoulderPadRight;
}

/// <summary>
/// Renderers that receive the SkinParts sprites; each must be assigned, or ApplySkin throws on the
/// null renderer.
/// </summary>
[System.Serializable]
public class BodyParts
{
  public SpriteRenderer armLeft;
  public SpriteRenderer armRight;
  public SpriteRenderer body;
  public SpriteRenderer foot1;
  public SpriteRenderer foot2;
  public SpriteRenderer handLeft;
  public SpriteRenderer handRight;
  public SpriteRenderer head;
  public SpriteRenderer hip1;
  public SpriteRenderer hip2;
  public SpriteRenderer leg1;
  public SpriteRenderer leg2;
  public SpriteRenderer pelvis;
  public SpriteRenderer shoulderLeft;
  public SpriteRenderer shoulderRight;
  public SpriteRenderer shoulderePadLeft;
  public SpriteRenderer shoulderPadRight;
}

public class SkinManager_Character : MonoBehaviour
{

  public Transform container;

  public static SkinManager_Character instance = null;

  public SkinManager_Weapon weaponSkinManager;

  [Space(7)]
  public DoubleBarrel doubleBarrel;
  public HandGun handGun;
  public Control playerControl;

  [HideInInspector]
  public CharacterSkinType toSkin;

  public BodyParts body;

  [Space(6)]
  public SkinParts defaultSkin;
  public SkinParts darkSauce;
  public SkinParts sherlockClawns;
  public SkinParts racoon;
  public SkinParts beatrix;
  public SkinParts preeetyBoy;
  public SkinParts carl;
  public SkinParts isaac;

  /// <summary>
  /// PlayerPrefs key that holds the skin enum name as text.
  /// </summary>
  private string prefsKey = "CHARACTER_SKIN";

  void Start()
  {
    // A duplicate removes only this component and skips Load, so the renderers keep their current
    // sprites.
    if (instance)
    {
      Destroy(this);
      return;
    }

    instance = this;
    Load();
  }

  void Save(CharacterSkinType type)
  {
    PlayerPrefs.SetString(prefsKey, type.ToString());
  }

  void Load()
  {
    // The first run seeds the key with Default, so the read below always finds a value.
    if (!PlayerPrefs.HasKey(prefsKey))
    {
      PlayerPrefs.SetString(prefsKey, CharacterSkinType.Default.ToString());
    }

    string keyValue = PlayerPrefs.GetString(prefsKey);
    // Enum.Parse throws ArgumentException when the stored text names no CharacterSkinType member.
    CharacterSkinType skinType = (CharacterSkinType)System.Enum.Parse(typeof(CharacterSkinType), keyValue);
    skinType = CheckLegalityOfSkin(skinType);
    Switch(skinType);
  }

  CharacterSkinType CheckLegalityOfSkin(CharacterSkinType skinType)
  {
    // player has no item with this type
    if (skinType != CharacterSkinType.Default)
    {
      // Both ShopBase.instance and SkinRentManager.instance are dereferenced, so they must be set
      // before this Start runs.
      bool isPurchased = ShopBase.instance.IsClothesPurchased(skinType);
      bool isRented = SkinRentManager.instance.IsRented(skinType);

      // A skin that is purchased or rented is kept; only one that is neither falls back to
      // Default.
      if (!isPurchased && !isRented)
      {
        skinType = CharacterSkinType.Default;
      }
    }

    return skinType;
  }

  public void Switch(CharacterSkinType type)
  {
    // Each case pairs a sprite set with one clothes booster. A value with no case applies nothing,
    // yet it is still saved.
    switch (type)
    {
      case CharacterSkinType.Default:
        ApplySkin(defaultSkin);
        ApplyBooster(ClothesBoosterType.None);
        break;
      case CharacterSkinType.DarkSauce:
        ApplySkin(darkSauce);
        ApplyBooster(ClothesBoosterType.Bullets);
        break;
      case CharacterSkinType.SherlockClowns:
        ApplySkin(sherlockClawns);
        ApplyBooster(ClothesBoosterType.Health);
        break;
      case CharacterSkinType.IamRacoon:
        ApplySkin(racoon);
        ApplyBooster(ClothesBoosterType.Money);
        break;
      case CharacterSkinType.Beatrix:
        ApplySkin(beatrix);
        ApplyBooster(ClothesBoosterType.Speed);
        break;
      case CharacterSkinType.PreetyBoy:
        ApplySkin(preeetyBoy);
        ApplyBooster(ClothesBoosterType.NK);
        break;
      case CharacterSkinType.CARL:
        ApplySkin(carl);
        ApplyBooster(ClothesBoosterType.MagnetRange);
        break;
      case CharacterSkinType.Isaac:
        ApplySkin(isaac);
        ApplyBooster(ClothesBoosterType.Armor);
        break;
    }

    Save(type);
  }

  void ApplyBooster(ClothesBoosterType type)
  {
    // Without a BoosterManager the sprites still change, but no booster is applied.
    if(BoosterManager.instance == null) { return; }
    BoosterManager.instance.ApplyClothesBooster(type);
  }

  void ApplySkin(SkinParts parts)
  {
    // Every slot is overwritten, so a null sprite in the chosen set clears that renderer's image.
    body.armLeft.sprite = parts.armLeft;
    body.armRight.sprite = parts.armRight;
    body.body.sprite = parts.body;
    body.foot1.sprite = parts.foot1;
    body.foot2.sprite = parts.foot2;
    body.handLeft.sprite = parts.handLeft;
    body.handRight.sprite = parts.handRight;
    body.head.sprite = parts.head;
    body.hip1.sprite = parts.hip1;
    body.hip2.sprite = parts.hip2;
    body.leg1.sprite = parts.leg1;
    body.leg2.sprite = parts.leg2;
    body.pelvis.sprite = parts.pelvis;
    body.shoulderLeft.sprite = parts.shoulderLeft;
    body.shoulderRight.sprite = parts.shoulderRight;
    body.shoulderePadLeft.sprite = parts.shoulderePadLeft;
    body.shoulderPadRight.sprite = parts.shoulderPadRight;
  }
}
