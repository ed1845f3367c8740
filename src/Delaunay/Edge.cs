using UnityEngine;

namespace Delaunay
{
    /// <summary>
    /// Segment between two vertices. isIntersecting is set by callers and never computed here.
    /// </summary>
    public class Edge
    {
        /// <summary>
        /// The 2 vertices, that are on the ends
        /// of the edge.
        /// </summary>
        public Vertex v1, v2;

        /// <summary>
        /// Determines whether the edge intersects with
        /// another one.
        /// </summary>
        public bool isIntersecting;

        /// <summary>
        /// Constructs an Edge with the 2 vertices
        /// given as the edge's ends.
        /// </summary>
        public Edge(Vertex v1, Vertex v2)
        {
            this.v1 = v1;
            this.v2 = v2;
        }

        /// <summary>
        /// Constructs an Edge with the given positions,
        /// as well as their respective owner rooms.
        /// </summary>
        public Edge(Vector3 v1, Room r1, Vector3 v2, Room r2)
        {
            this.v1 = new Vertex(v1, r1);
            this.v2 = new Vertex(v2, r2);
        }

        /// <summary>
        /// Returns a Vector2D based on the position of a vertex
        /// given, containing its x and z position.
        /// </summary>
        public Vector2 GetVertex2D(Vertex v) { return new Vector2(v.position.x, v.position.z); }

        /// <summary>
        /// Flips the edge by changing the ends
        /// of the edge, switching v1 with v2.
        /// </summary>
        public void FlipEdge()
        {
            // Only the ends swap. isIntersecting keeps its value.
            Vertex temp = v1;

            v1 = v2;
            v2 = temp;
        }
    }
}
