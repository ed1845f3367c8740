/*
 * Holds static auto-aim and magnet-range multipliers chosen by weapon skin. The first instance
 * claims the singleton in Awake and applies the default properties. SetWeaponBooster looks up the
 * skin's entry, falling back to the defaults, stores its multipliers and raises
 * OnWeaponBoosterChanged so listeners can pick up the new values.
 */
using UnityEngine;

/// <summary>
/// One inspector entry per weapon skin.
/// </summary>
[System.Serializable]
public struct WeaponBoosterProperties {

    public WeaponSkinType type;
    public float autAimMultiple;
    public float magnetRangeMultiple;

    /// <summary>
    /// Builds a new value on each read: the DefaultDoubleBarrel skin with both multipliers set to
    /// 1, used at start and for any skin without an entry.
    /// </summary>
    public static WeaponBoosterProperties defaultProperties {
        get { return GetDefault(); }
    }

    private static WeaponBoosterProperties GetDefault() {
        WeaponBoosterProperties props = new WeaponBoosterProperties() {
            type = WeaponSkinType.DefaultDoubleBarrel,
            autAimMultiple = 1f,
            magnetRangeMultiple = 1f
        };

        return props;
    }

}

public class WeaponBoosters : MonoBehaviour {

    public static WeaponBoosters instance = null;

    public WeaponBoosterProperties[] properties;

    public static float autoAimMultiple {
        get; private set;
    }

    public static float magnetRangeMultiple {
        get; private set;
    }

    [Space(8)]
    public bool isDebug;

    BoosterManager boosterManager;

    #region MONO_BEHAVIOUR

    void Awake() {
        bool isCreated = CreateSingleton();

        // A duplicate skips Initialize, so it never overwrites the shared multipliers.
        if (!isCreated) return;

        Initialize();
    }

    bool CreateSingleton() {

        if(instance != null) {
            // Removes only this component and leaves the GameObject in place.
            Destroy(this);
            return false;
        }

        instance = this;

        return true;
    }

    #endregion MONO_BEHAVIOUR

    #region MAIN_PROP

    void Initialize() {
        // Read from this same GameObject.
        boosterManager = GetComponent<BoosterManager>();

        ApplyProperties(WeaponBoosterProperties.defaultProperties);
    }

    public void SetWeaponBooster(WeaponSkinType type) {
        WeaponBoosterProperties props = GetPropertiesByType(type);
        ApplyProperties(props);
    }

    /// <summary>
    /// The first matching entry wins, later duplicates are ignored, and an unlisted skin gets the
    /// defaults.
    /// </summary>
    WeaponBoosterProperties GetPropertiesByType(WeaponSkinType type) {
        
        for(int i = 0; i < properties.Length; i++) {

            WeaponBoosterProperties props = properties[i];

            if (props.type.Equals(type)) {
                return props;
            }

        }

        return WeaponBoosterProperties.defaultProperties;
    }

    void ApplyProperties(WeaponBoosterProperties props) {

        // The static values are set before the event fires, so listeners read the new multipliers.
        autoAimMultiple = props.autAimMultiple;
        magnetRangeMultiple = props.magnetRangeMultiple;

        NotifyAboutChanges();

        Logger.Log(isDebug, "WeaponProperties: autiAim distance = " + autoAimMultiple + ", magnet range = " + magnetRangeMultiple);

    }

    #endregion MAIN_PROP

    #region NOTIFY_BOOSTER_CHANGED

    public delegate void WeaponBoosterChanged();
    public static event WeaponBoosterChanged OnWeaponBoosterChanged;

    void NotifyAboutChanges() {

        if(OnWeaponBoosterChanged != null) {
            OnWeaponBoosterChanged();
        }

    }

    #endregion NOTIFY_BOOSTER_CHANGED

}
