using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// A spawner for props that stand in the middle of their cell; walls stand on the cell's corner,
/// the tile position itself.
/// </summary>
[CreateAssetMenu(fileName = "PropTile", menuName = "Tiles/PropTile")]
public class PropTile : SpawnerTile
{
    /// <summary>
    /// Offset on the template plane (x, then z) from the tile position to where the prop stands.
    /// </summary>
    public virtual Vector2 centerOffset(Tilemap tilemap, Vector3Int position)
    {
        return new Vector2(0.5f, 0.5f);
    }
}
