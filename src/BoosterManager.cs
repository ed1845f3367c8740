/*
 * Keeps one persistent manager for the player's booster stats: lives, armor, and magnet-range and
 * speed multipliers, stored in PlayerPrefs, plus a set of clothes booster flags. Awake claims the
 * static instance, and OnEnable loads the saved values and keeps the object across scenes. A
 * pickup asks GetRandomType for a type that is neither capped nor the excluded one, and
 * ApplyBooster raises that stat and saves; the Increase methods called alone change the stats but
 * do not save. ApplyClothesBooster clears every clothes flag before setting one. GetMaxLifes and
 * GetMaxArmor add one point for the matching flag. The static maxLifes and maxArmor getters read
 * fields of the live instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TalteLix;

/// <summary>
/// Pairs a booster type with the icon that GetBoosterIcon returns for it.
/// </summary>
[System.Serializable]
public class BoosterProperties {
    public BoosterType type;
    public Sprite icon;
}

public class BoosterManager : MonoBehaviour {

    /// <summary>
    /// Set by the first Awake and cleared when that instance is disabled; maxLifes and maxArmor
    /// read through it, so they need it to be set.
    /// </summary>
    public static BoosterManager instance = null;

    [Space(6f)]
    public BoosterProperties[] boosterProps;

    /// <summary>
    /// Restored by Load and written by Save; IncreaseLifes stops raising it once it reaches
    /// maxLifes.
    /// </summary>
    public static int availableLifes {
        get; private set;
    }

    /// <summary>
    /// With the default values this is 5 + 5 = 10; GetMaxLifes never returns more than this.
    /// </summary>
    public static int maxLifes {
        get { return instance.defLifes + instance.maxDifferenceLifeBuster; }
    }

    public static int availableArmor {
        get; private set;
    }

    public static int maxArmor {
        get { return instance.defArmor + instance.maxDifferenceArmorBuster; }
    }

    public static float magnetRangeMultiple {
        get; private set;
    }

    public static float speedMultiple {
        get; private set;
    }

    /// <summary>
    /// The type to exclude from the next random pick; each GetRandomType call overwrites it.
    /// </summary>
    BoosterType lastBoosterType;

    #region BOOSTER_PREFS_KEYS

    /// <summary>
    /// Load and Save share these keys. Renaming one leaves values saved under the old key unread.
    /// </summary>
    string prefsKeyLifes = "AVAILABLE_LIFES";
    string prefsKeyArmor = "AVAILABLE_ARMOR";
    string prefsKeyMagnetRange = "MAGNET_RANGE";
    string prefsKeySpeed = "SPEED";

    #endregion BOOSTER_PREFS_KEYS

    #region LIFE_BUSTER

    public int defLifes = 5;
    [Tooltip("На какое число максимально может увеличться количество жизней, при использовании бустеров.")]
    public int maxDifferenceLifeBuster = 5;

    #endregion LIFE_BUSTER

    #region ARMOR_BUSTER

    [Space(6f)]
    public int defArmor = 5;

    [Tooltip("На какое число максимально может увеличться количество брони, при использовании бустеров.")]
    public int maxDifferenceArmorBuster = 5;

    #endregion ARMOR_BUSTER

    #region MAGNET_RANGE

    /// <summary>
    /// Compared directly with magnetRangeMultiple, so this value caps the multiplier itself: with 2
    /// and a step of 0.25 the multiplier climbs 1, 1.25, 1.5, 1.75, 2.
    /// </summary>
    [Space(6f)]

    [Range(1f, 2f)]
    public float maxDifferenceMagnetRange = 2f;
    public float increaseStepMagnetRange = 0.25f;

    /// <summary>
    /// Raised by the magnet increase methods and by Reset, but not by Load.
    /// </summary>
    public delegate void MagnetRangeChanged();
    public static event MagnetRangeChanged OnMagnetRangeChanged;

    #endregion MAGNET_RANGE

    #region SPEED

    /// <summary>
    /// This caps speedMultiple itself: with 1.5 and a step of 0.25 the speed goes 1, 1.25, 1.5.
    /// </summary>
    [Space(6f)]

    [Range(1f, 1.5f)]
    public float maxDifferenceSpeed = 1.5f;
    public float increaseStepSpeed = 0.25f;

    #endregion SPEED

    #region CLOTHES_TO_BOOSTER

    /// <summary>
    /// ApplyClothesBooster clears all of these before setting one, so after that call at most one
    /// is true, and none is true for ClothesBoosterType.None.
    /// </summary>
    public static bool clothes_moneyBooster {
        get; private set;
    }

    public static bool clothes_healthBooster {
        get; private set;
    }

    public static bool clothes_armorBooster {
        get; private set;
    }

    public static bool clothes_bulletBooster {
        get; private set;
    }

    public static bool clothes_magnetRangeBooster {
        get; private set;
    }

    public static bool clothes_speedBooster {
        get; private set;
    }

    public static bool clothes_nkBooster {
        get; private set;
    }

    #endregion CLOTHES_TO_BOOSTER

    #region LOAD_AND_SAVE

    /// <summary>
    /// The first instance wins. A later duplicate removes only its own component and leaves its
    /// GameObject in place.
    /// </summary>
    void Awake() {
        if(instance != null) {
            Destroy(this);
            return;
        }

        instance = this;
    }


    /// <summary>
    /// Every enable of the kept instance reloads from PlayerPrefs, so in-memory changes that were
    /// never saved are overwritten. A duplicate, removed in Awake, neither loads nor is kept.
    /// </summary>
    void OnEnable() {
       if(instance != this) return;

       Load();
       DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// Releasing the slot lets a later BoosterManager claim it in Awake; the static stat values
    /// keep their last values.
    /// </summary>
    void OnDisable() {

       if(instance != this) return;

       instance = null;
    }

    /// <summary>
    /// Seeds each missing key with its default before reading it. On a first run this stores
    /// defLifes, defArmor and multipliers of 1; later runs read whatever Save last wrote.
    /// </summary>
    private void Load() {

        #region LOAD_LIFES

        if(!PlayerPrefs.HasKey(prefsKeyLifes)) {
            PlayerPrefs.SetInt(prefsKeyLifes, defLifes);
        }
        availableLifes = PlayerPrefs.GetInt(prefsKeyLifes);

        #endregion LOAD_LIFES_

        #region LOAD_ARMOR

        if(!PlayerPrefs.HasKey(prefsKeyArmor)) {
            PlayerPrefs.SetInt(prefsKeyArmor, defArmor);
        }
        availableArmor = PlayerPrefs.GetInt(prefsKeyArmor);

        #endregion LOAD_ARMOR

        #region LOAD_MAGNET_RANGE

        if(!PlayerPrefs.HasKey(prefsKeyMagnetRange)) {
            PlayerPrefs.SetFloat(prefsKeyMagnetRange, 1.0f);
        }
        magnetRangeMultiple = PlayerPrefs.GetFloat(prefsKeyMagnetRange);

        #endregion LOAD_MAGNET_RANGE

        #region LOAD_SPEED_BOOSTER

        if(!PlayerPrefs.HasKey(prefsKeySpeed)) {
            PlayerPrefs.SetFloat(prefsKeySpeed, 1.0f);
        }
        speedMultiple = PlayerPrefs.GetFloat(prefsKeySpeed);

        #endregion LOAD_SPEED_BOOSTER

    }

    /// <summary>
    /// Writes all four stats together. ApplyBooster and Reset call it; a change made by an Increase
    /// method alone is lost if Load runs again before a save.
    /// </summary>
    private void Save() {

        PlayerPrefs.SetInt(prefsKeyLifes, availableLifes);
        PlayerPrefs.SetInt(prefsKeyArmor, availableArmor);
        PlayerPrefs.SetFloat(prefsKeyMagnetRange, magnetRangeMultiple);
        PlayerPrefs.SetFloat(prefsKeySpeed, speedMultiple);

    }

    #endregion LOAD_AND_SAVE

    #region INCREASE_BUSTERS

    /// <summary>
    /// Adds one life, up to defLifes + maxDifferenceLifeBuster, and passes the new count to
    /// Control.
    /// </summary>
    public void IncreaseLifes() {

        if (availableLifes >= (defLifes + maxDifferenceLifeBuster)) return;

        availableLifes++;

        Control.instance.RepairLife(availableLifes);

    }

    public void IncreaseArmor() {

        if(availableArmor >= defArmor + maxDifferenceArmorBuster) return;

        availableArmor++;

        Control.instance.RepairArmor(availableArmor);

    }

    /// <summary>
    /// Unlike the life and armor paths, this notifies no one; code that uses speedMultiple sees the
    /// change on its next read.
    /// </summary>
    public void IncreaseSpeed() {

        if(speedMultiple >= maxDifferenceSpeed) return;

        speedMultiple += increaseStepSpeed;

    }

    public void IncreaseMagnetRange() {

        // The cap is checked before the step is added. From 1.9 with a step of 0.25 the result is
        // 2.15, because the check happens at 1.9.
        if(magnetRangeMultiple >= maxDifferenceMagnetRange) return;

        magnetRangeMultiple += increaseStepMagnetRange;

        if(OnMagnetRangeChanged != null) {
            OnMagnetRangeChanged();
        }

    }

    /// <summary>
    /// Starts from the saved value instead of the current one, so repeated calls do not compound: a
    /// saved 1.25 times 2 gives 2.5, which is clamped to 2. The result is not saved.
    /// </summary>
    public void IncreaseMagnetRangeByGun(float multiple) {

        float range = PlayerPrefs.GetFloat(prefsKeyMagnetRange);

        range *= multiple;

        magnetRangeMultiple = range;
        magnetRangeMultiple = Mathf.Min(maxDifferenceMagnetRange, magnetRangeMultiple);

        if(OnMagnetRangeChanged != null) {
            OnMagnetRangeChanged();
        }

    }

    /// <summary>
    /// Restores every stat to its default and saves at once, so a later Load reads the reset
    /// values.
    /// </summary>
    [ContextMenu("Reset all busters.")]
    public void Reset() {

        availableLifes = defLifes;
        availableArmor = defArmor;

        speedMultiple = 1.0f;
        magnetRangeMultiple = 1.0f;

        if(OnMagnetRangeChanged != null) {
            OnMagnetRangeChanged();
        }

        Save();
    }

    #endregion INCREASE_BUSTERS

    #region RANDOM_TYPES

    /// <summary>
    /// Excludes the given type and every booster at its cap, then picks uniformly among the rest;
    /// returns None when no candidate is left.
    /// </summary>
    public BoosterType GetRandomType(BoosterType lastBooster = BoosterType.None) {

        lastBoosterType = lastBooster;

        List<BoosterType> availableTypes = GenerateAvailableBoostersList();

        if (availableTypes.Count < 1) return BoosterType.None;

        // The integer overload excludes the upper bound, so each index from 0 to Count - 1 can be
        // picked.
        int rand = Random.Range(0, availableTypes.Count);

        return availableTypes[rand];
    }

    /// <summary>
    /// A linear search that returns the first matching entry's icon, or null when no entry matches.
    /// </summary>
    public Sprite GetBoosterIcon(BoosterType bType) {

        for (int i = 0; i < boosterProps.Length; i++) {
            if (boosterProps[i].type == bType) {
                return boosterProps[i].icon;
            }
        }

        return null;
    }

    private List<BoosterType> GenerateAvailableBoostersList() {

        // Enum.GetValues returns the values sorted by their underlying number; the loop below
        // skips the entry at index 0.
        BoosterType[] all = System.Enum.GetValues(typeof(BoosterType)) as BoosterType[];

        List<BoosterType> types = new List<BoosterType>();

        for (int i = 1; i < all.Length; i++) {

            BoosterType type = all[i];

            // Если инициализированный буст такой же как и буст, прошлого подбираемого атомом, то пропускаем эту итерацию.
            if (type == lastBoosterType) continue;

            if (type == BoosterType.Armor && availableArmor >= defArmor + maxDifferenceArmorBuster) continue;
            if (type == BoosterType.Health && availableLifes >= defLifes + maxDifferenceLifeBuster) continue;

            if (type == BoosterType.MagnetRange && magnetRangeMultiple >= maxDifferenceMagnetRange) continue;
            if (type == BoosterType.Speed && speedMultiple >= maxDifferenceSpeed) continue;

            types.Add(all[i]);
        }

        return types;
    }

    /// <summary>
    /// Routes the type to its increase method and then saves in every case, including an unmatched
    /// type where nothing changed.
    /// </summary>
    public void ApplyBooster(BoosterType bType) {

        switch (bType) {

            case BoosterType.Armor:

                IncreaseArmor();

                break;

            case BoosterType.Health:

                IncreaseLifes();

                break;

            case BoosterType.MagnetRange:

                IncreaseMagnetRange();

                break;

            case BoosterType.Speed:

                IncreaseSpeed();

                break;
        }

        Save();
    }

    #endregion RANDOM_TYPES

    #region BOOSTER_FROM_CLOTHES

    /// <summary>
    /// Clears every flag, resets lives outside the scene named "game", and always refreshes the
    /// radius through MagnetBulletZone.instance, so that instance must be set.
    /// </summary>
    public void ResetClothesBoosters() {

        clothes_moneyBooster = false;
        clothes_healthBooster = false;
        clothes_armorBooster = false;
        clothes_bulletBooster = false;
        clothes_magnetRangeBooster = false;
        clothes_nkBooster = false;
        clothes_speedBooster = false;

        if (!SceneManager.GetActiveScene().name.Equals("game")) {
            Control.ResetLifes();
        }

        MagnetBulletZone.instance.UpdateRadius();

    }

    /// <summary>
    /// Clears every flag before setting one, so clothes boosters never stack. The health and armor
    /// cases reset lives again because the reset inside ResetClothesBoosters ran before their flag
    /// was true.
    /// </summary>
    public void ApplyClothesBooster(ClothesBoosterType type) {

        ResetClothesBoosters();

        switch (type) {

            case ClothesBoosterType.Armor:
                clothes_armorBooster = true;

                if (!SceneManager.GetActiveScene().name.Equals("game")) {
                    Control.ResetLifes();
                }

                break;

            case ClothesBoosterType.Health:
                clothes_healthBooster = true;

                if (!SceneManager.GetActiveScene().name.Equals("game")) {
                    Control.ResetLifes();
                }

                break;

            case ClothesBoosterType.Money:
                clothes_moneyBooster = true;
                break;

            case ClothesBoosterType.Bullets:
                clothes_bulletBooster = true;
                break;

            case ClothesBoosterType.MagnetRange:
                clothes_magnetRangeBooster = true;
                MagnetBulletZone.instance.UpdateRadius();

                break;

            case ClothesBoosterType.NK:
                clothes_nkBooster = true;
                break;

            case ClothesBoosterType.Speed:
                clothes_speedBooster = true;
                break;
        }

        Debug.Log("Booster applied: " + type);
    }

    #endregion BOOSTER_FROM_CLOTHES

    /// <summary>
    /// The clothes health flag grants one extra life within the cap: with 7 available the result is
    /// 8, and with 10 available and a maxLifes of 10 it stays 10.
    /// </summary>
    public static int GetMaxLifes() {

        int available = BoosterManager.availableLifes;

        if (BoosterManager.clothes_healthBooster) {
            return Mathf.Min(available + 1, BoosterManager.maxLifes);
        }

        return available;
    }

    /// <summary>
    /// Works the same way as GetMaxLifes, using the armor flag and maxArmor.
    /// </summary>
    public static int GetMaxArmor() {

        int available = BoosterManager.availableArmor;

        if (BoosterManager.clothes_armorBooster) {
            return Mathf.Min(available + 1, BoosterManager.maxArmor);
        }

        return available;
    }

}
