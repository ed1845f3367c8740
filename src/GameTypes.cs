/*
 * Shared game-wide enums and small data structs: languages, level settings, control schemes,
 * payment currencies, room and enemy kinds, shop and skin categories, boosters and rewards, sizes
 * and turret timing. They hold no logic; other code switches on their members. Several enums put
 * None or none first, so the type's default value, zero, means no selection. WinPopUp uses
 * BoosterType.None that way, to hide a booster button when nothing was rolled.
 */
using UnityEngine;

public enum Language
{
    English, Russuan, Chinese, Korean, Japanese, Spanish, French, German
}

/// <summary>
/// Serializable, so Unity can save this header and SystemLanguage pair in inspector fields and
/// lists.
/// </summary>
[System.Serializable]
public struct LanguageHeaderCorrelation
{
    public string header;
    public SystemLanguage language;
}

public enum LevelSetting
{
    laboratory, sewerage, library, cyber
}
/// <summary>
/// Members that begin with a number carry a leading underscore because a C# identifier cannot start
/// with a digit.
/// </summary>
public enum TimePeriodTime
{
    Forever, _12Hours, _3Days
}
public enum ControlType
{
    Android, AndroidOnlyGun, Web, Gamepad
}

public enum PaymentType
{
    KMF, NK, Real
}

public enum WallFace
{
    none, forward, left, back, right
};

public enum RoomObjType
{
    none,
    wall,//wall/corner
    enemy,//left/right
    door,//left/right/forward/backward
    tunnel,//left/right/forward/backward
    cornerwall,
    topside,
    leftside,
    bottomside,
    rightside,
    rock,
    innerwall,
    innercornerwall,
    boss
};

public enum EnemyType
{
    slowboat, angrybrain, mimicry, sadslug, slytherin, sweety, tank, Boss_MegaBro, Boss_MegaBroTotem, Unicorn, Turret
}

public enum ShopCategoryType
{
    bullets, clothes, interiors, pets, weapons, NK, KMF,
}

public enum BulletType
{
    Base, Fire, Poision, Electric, Water, Fraction, Explosive, Grenade, Carbon
}

public enum WeaponSkinType
{
    DefaultDoubleBarrel, Crone, GoldenRush, LadiesMan, Bazooka
}
public enum CharacterSkinType
{
    Default, Beatrix, CARL, DarkSauce, IamRacoon, Isaac, PreetyBoy, SherlockClowns
}
public enum PetType
{
    DefaultDog, Cat, Ghost, Warm, PocketZombie, Droid
}
public enum InteriorType
{
    Default, Interior1, Interior2
}

public enum KillRewardType
{
    None, KMF, NK, Life, Armor, Bullet, WeaponSkin, ClothesSkin
}

public enum BoosterType
{
    None, Health, MagnetRange, Speed, Armor
}

public enum BoostType
{
    None, HealthOne, ArmorOne, Magnet, Speed, HealthTwo_ArmorMinusOne,
    LuckyHealth, LuckyMoney
}

public enum MegaBroSkin
{
    Base, Invisible, Heal, Shaman, Explosive
}

/// <summary>
/// Same leading-underscore naming as TimePeriodTime, because an identifier cannot begin with a
/// digit.
/// </summary>
public enum SizeType
{
    _1x1,
    _1x2,
    _2x1,
    _1x3,
    _3x1,
    _2x2
}
/// <summary>
/// Unlike the serializable structs here, this one has no Serializable attribute, so Unity will not
/// save it in inspector fields.
/// </summary>
public struct FloorTileInfo
{
    public string title;

    public bool isCheckPoint;
    public bool isCompletedFloor;
}

public enum RoboTraderNoteType
{
    None, Dollars, Guns, Sale, Sell, Skins, Stuff
}

/// <summary>
/// Both fields are float times that Unity serializes and shows wherever this struct is a field.
/// </summary>
[System.Serializable]
public struct TurretProperties
{
    public float restDutation;

    public float timeBetweenShots;
}

public enum GameVersion
{
    Trial, Pro
}
