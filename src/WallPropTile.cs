using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// A prop against a wall (lamp, picture): it stays on the wall's line and is centred only along
/// the wall. A PropTile too, so Room checks it first.
/// </summary>
[CreateAssetMenu(fileName = "WallPropTile", menuName = "Tiles/WallPropTile")]
public class WallPropTile : PropTile
{
    public override Vector2 centerOffset(Tilemap tilemap, Vector3Int position)
    {
        WallFace face = faceDir != WallFace.none ? faceDir : GetNeighbourWallFace(tilemap, position);

        switch (face)
        {
            case WallFace.forward:
            case WallFace.back:
                // The wall runs along x.
                return new Vector2(0.5f, 0f);
            case WallFace.left:
            case WallFace.right:
                // The wall runs along z.
                return new Vector2(0f, 0.5f);
            default:
                return base.centerOffset(tilemap, position);
        }
    }

    /// <summary>
    /// The facing of the first wall tile beside this one (right, left, up, down on the template).
    /// </summary>
    WallFace GetNeighbourWallFace(Tilemap tilemap, Vector3Int position)
    {
        Vector3Int[] neighbours =
        {
            new Vector3Int(position.x + 1, position.y, position.z),
            new Vector3Int(position.x - 1, position.y, position.z),
            new Vector3Int(position.x, position.y + 1, position.z),
            new Vector3Int(position.x, position.y - 1, position.z),
        };

        foreach (Vector3Int cell in neighbours)
        {
            SpawnerTile tile = tilemap.GetTile(cell) as SpawnerTile;
            if (tile != null && tile.faceDir != WallFace.none)
            {
                return tile.faceDir;
            }
        }

        return WallFace.none;
    }
}
