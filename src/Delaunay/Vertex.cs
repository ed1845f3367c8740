using UnityEngine;

namespace Delaunay
{
    /// <summary>
    /// Point used in the 2D steps, which read only x and z.
    /// </summary>
    public class Vertex
    {
        /// <summary>
        /// The actual X, Y, Z coordinates, it's being located
        /// at.
        /// </summary>
        public Vector3 position;

        /// <summary>
        /// Half edge attached to the vertex.
        /// </summary>
        public HalfEdge halfEdge;

        /// <summary>
        /// The triangle, that the vertex belongs to.
        /// </summary>
        public Triangle triangle;

        /// <summary>
        /// The previous vertex, for use in various generation steps.
        /// </summary>
        public Vertex prevVertex;

        /// <summary>
        /// The next vertex, for use in various generation steps.
        /// </summary>
        public Vertex nextVertex;

        /// <summary>
        /// Is the angle more than 180 degrees?
        /// </summary>
        public bool isReflex;

        /// <summary>
        /// Is the angle less than 180 degrees?
        /// </summary>
        public bool isConvex;

        /// <summary>
        /// Is the vertex an end of a triangle ear?
        /// </summary>
        public bool isEar;

        /// <summary>
        /// Which room does the Vector belong to:
        /// (available rooms are corridors and rooms,
        /// not outlines)
        /// </summary>
        public Room ownerRoom;

        /// <summary>
        /// The vertex' constructor, if its created from an
        /// existing x, y, z Vector position.
        /// </summary>
        public Vertex(Vector3 position, Room room)
        {
            // halfEdge, triangle, prevVertex and nextVertex start null and the three flags start
            // false until generation steps set them.
            this.position = position;
            ownerRoom = room;
        }

        /// <summary>
        /// Returns a 2D vector with a XZ position
        /// at the current vertex.
        /// </summary>
        public Vector2 GetPos2D_XZ()
        {
            // Drops y, the same projection as Edge.GetVertex2D.
            return new Vector2(position.x, position.z);
        }
    }
}
