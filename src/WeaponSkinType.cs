/// <summary>
/// A skin missing from WeaponBoosters.properties falls back to the default multipliers of 1.
/// </summary>
public enum WeaponSkinType {
    DefaultDoubleBarrel,
    AutoAim1,
    AutoAim2,
    AutoAim3,
    MagnetRange1,
    MagnetRange2,
}
