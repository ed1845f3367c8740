// Engine stand-in: UnityEngine.Tilemaps (TileBase and a Tilemap the host paints with SetTile).
using System;
using System.Collections.Generic;

namespace UnityEngine.Tilemaps
{
    /// <summary>
    /// Keeps painted cells in two parallel lists and rebuilds a lookup from them after each change.
    /// Unity's Tilemap derives from GridLayout, but this one derives straight from Behaviour and
    /// has no cell-to-world conversion.
    /// </summary>
    public class TileBase : ScriptableObject
    {
    }

    public class Tilemap : Behaviour
    {
        [SerializeField] private List<Vector3Int> m_Cells = new List<Vector3Int>();
        [SerializeField] private List<TileBase> m_Tiles = new List<TileBase>();
        [SerializeField] private Vector3Int m_Origin;
        [SerializeField] private Vector3Int m_Size;
        [NonSerialized] private Dictionary<Vector3Int, TileBase> lookup;

        public Vector3Int origin
        {
            get { return m_Origin; }
        }

        public Vector3Int size
        {
            get { return m_Size; }
        }

        private Dictionary<Vector3Int, TileBase> Lookup
        {
            get
            {
                if (lookup == null)
                {
                    lookup = new Dictionary<Vector3Int, TileBase>();
                    for (int i = 0; i < m_Cells.Count; i++) lookup[m_Cells[i]] = m_Tiles[i];
                }
                return lookup;
            }
        }

        public TileBase GetTile(Vector3Int position)
        {
            TileBase tile;
            Lookup.TryGetValue(position, out tile);
            return tile;
        }

        // Paints (or clears, with null) a cell; the bounds grow to hold a painted cell.
        public void SetTile(Vector3Int position, TileBase tile)
        {
            int i = m_Cells.IndexOf(position);
            if (tile == null)
            {
                if (i >= 0) { m_Cells.RemoveAt(i); m_Tiles.RemoveAt(i); }
                lookup = null;
                return;
            }
            if (i >= 0) m_Tiles[i] = tile;
            else { m_Cells.Add(position); m_Tiles.Add(tile); }
            lookup = null;
            if (m_Size.x <= 0 || m_Size.y <= 0 || m_Size.z <= 0)
            {
                m_Origin = position;
                m_Size = Vector3Int.one;
                return;
            }
            Vector3Int max = m_Origin + m_Size;
            Vector3Int min = new Vector3Int(Math.Min(m_Origin.x, position.x), Math.Min(m_Origin.y, position.y), Math.Min(m_Origin.z, position.z));
            max = new Vector3Int(Math.Max(max.x, position.x + 1), Math.Max(max.y, position.y + 1), Math.Max(max.z, position.z + 1));
            m_Origin = min;
            m_Size = max - min;
        }

        // Shrinks origin and size to the cells that hold a tile.
        public void CompressBounds()
        {
            if (m_Cells.Count == 0)
            {
                m_Origin = Vector3Int.zero;
                m_Size = Vector3Int.zero;
                return;
            }
            Vector3Int min = m_Cells[0];
            Vector3Int max = m_Cells[0];
            foreach (Vector3Int c in m_Cells)
            {
                min = new Vector3Int(Math.Min(min.x, c.x), Math.Min(min.y, c.y), Math.Min(min.z, c.z));
                max = new Vector3Int(Math.Max(max.x, c.x), Math.Max(max.y, c.y), Math.Max(max.z, c.z));
            }
            m_Origin = min;
            m_Size = max - min + Vector3Int.one;
        }
    }
}
