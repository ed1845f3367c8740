using UnityEngine;
using UnityEngine.Tilemaps;

/// <summary>
/// Marks where the player stands when a room template is tried out in the room editor scene.
/// </summary>
[CreateAssetMenu(fileName = "PlayerPosTile", menuName = "Tiles/PlayerPosTile")]
public class PlayerPosTile : TileBase
{
}
