namespace TalteLix {
    /// <summary>
    /// None must stay first: the random picker skips index 0 of the enum values.
    /// </summary>
    public enum BoosterType {
        None,
        Health,
        MagnetRange,
        Speed,
        Armor
    }
}
