// The host's part: LevelConfigMan with its level configs (LevelScrObj assets), as the home and game scenes hold it.
using System.Collections.Generic;
using UnityEngine;

public static class Levels
{
    // The level and floor keeper; it lives on between scenes, so a second one removes itself.
    public static void Build()
    {
        // Three configs, starting at levels 1, 3 and 6, each with three floors. Their room counts
        // grow from 2 to 4, 3 to 5 and 4 to 6.
        global::Build.Add<LevelConfigMan>("LevelConfigMan").levelConfigs = new List<LevelScrObj>
        {
            Config(1, true, true, false,
                Floor(2, Enemy(EnemyType.slowboat, 1), Enemy(EnemyType.angrybrain, 1)),
                Floor(3, Enemy(EnemyType.slowboat, 1), Enemy(EnemyType.sadslug, 1), Enemy(EnemyType.sweety, 1)),
                Floor(4, Enemy(EnemyType.slowboat, 2), Enemy(EnemyType.Turret, 1), Enemy(EnemyType.slytherin, 1))),
            Config(3, true, true, true,
                Floor(3, Enemy(EnemyType.slowboat, 1), Enemy(EnemyType.angrybrain, 2), Enemy(EnemyType.tank, 1)),
                Floor(4, Enemy(EnemyType.sweety, 2), Enemy(EnemyType.Unicorn, 1), Enemy(EnemyType.Turret, 1)),
                Floor(5, Enemy(EnemyType.slytherin, 2), Enemy(EnemyType.tank, 1), Enemy(EnemyType.Unicorn, 1), Enemy(EnemyType.sadslug, 2))),
            Config(6, false, true, true,
                Floor(4, Enemy(EnemyType.slowboat, 2), Enemy(EnemyType.angrybrain, 2), Enemy(EnemyType.sweety, 2), Enemy(EnemyType.tank, 1)),
                Floor(5, Enemy(EnemyType.slytherin, 2), Enemy(EnemyType.Unicorn, 2), Enemy(EnemyType.Turret, 2), Enemy(EnemyType.sadslug, 2)),
                Floor(6, Enemy(EnemyType.tank, 2), Enemy(EnemyType.Unicorn, 2), Enemy(EnemyType.sweety, 2), Enemy(EnemyType.slowboat, 2))),
        };
    }

    static LevelScrObj Config(int startLevel, bool small, bool medium, bool big, params LevelFloorConfig[] floors)
    {
        LevelScrObj c = ScriptableObject.CreateInstance<LevelScrObj>();
        // The asset name comes from the start level, such as "LevelConfig3". It stays unique only
        // while no two configs share a start level.
        c.name = "LevelConfig" + startLevel;
        c.startLevelNumber = startLevel;
        // The three flags only switch room sizes on or off. Level 1 allows small and medium rooms,
        // level 3 all three sizes, and level 6 medium and big.
        c.smallRooms = small;
        c.mediumRooms = medium;
        c.bigRooms = big;
        c.levelFloors = new List<LevelFloorConfig>(floors);
        return c;
    }

    static LevelFloorConfig Floor(int rooms, params EnemyTypeConfig[] enemies)
    {
        // Floor(2, Enemy(slowboat, 1), Enemy(angrybrain, 1)) gives a floor of 2 rooms with two
        // enemy entries of one each.
        return new LevelFloorConfig { roomsAmount = rooms, enemies = new List<EnemyTypeConfig>(enemies) };
    }

    static EnemyTypeConfig Enemy(EnemyType type, int amount)
    {
        return new EnemyTypeConfig { type = type, amount = amount };
    }
}
