using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// A tile of a room template that spawns one room object where it is painted (Room.init). Its
/// objects may differ by level setting; a wall tile also says which way its wall faces.
/// </summary>
[CreateAssetMenu(fileName = "SpawnerTile", menuName = "Tiles/SpawnerTile")]
public class SpawnerTile : TileBase
{
    [System.Serializable]
    public class SettingObjects
    {
        public LevelSetting setting;
        public List<RoomObj> objs = new List<RoomObj>();
    }

    public WallFace faceDir;
    // The object lands at a random point of this area (in tiles) around the tile.
    public Vector2 spawnAreaSize;

    [Space(10)]
    // Used for every setting that has no list of its own below.
    public List<RoomObj> objs = new List<RoomObj>();
    public List<SettingObjects> settingObjs = new List<SettingObjects>();

    /// <summary>
    /// A random prefab for the setting; null when the tile has none (Room logs and skips it).
    /// </summary>
    public RoomObj getRandomObj(LevelSetting setting)
    {
        List<RoomObj> candidates = objs;

        foreach (SettingObjects entry in settingObjs)
        {
            if (entry.setting == setting && entry.objs.Count > 0)
            {
                candidates = entry.objs;
                break;
            }
        }

        if (candidates.Count == 0) return null;

        return candidates[Random.Range(0, candidates.Count)];
    }
}
