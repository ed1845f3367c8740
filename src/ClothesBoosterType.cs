/// <summary>
/// Lists the kinds of booster a clothing item can grant.
/// </summary>
public enum ClothesBoosterType {
    None,
    Health,
    Armor,
    Money,
    Bullets,
    MagnetRange,
    NK,
    Speed,
}
