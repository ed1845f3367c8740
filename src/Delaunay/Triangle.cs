using UnityEngine;

namespace Delaunay
{
    /// <summary>
    /// The Triangle class.
    /// </summary>
    public class Triangle
    {
        /// <summary>
        /// The vertices comprising of the triangle.
        /// </summary>
        public Vertex v1;
        public Vertex v2;
        public Vertex v3;

        /// <summary>
        /// A half edge being a part of the triangle.
        /// </summary>
        public HalfEdge halfEdge;

        /// <summary>
        /// The class' constructor, using 3 vertices
        /// to form a triangle.
        /// </summary>
        public Triangle(Vertex v1, Vertex v2, Vertex v3)
        {
            // halfEdge stays null with this constructor.
            this.v1 = v1;
            this.v2 = v2;
            this.v3 = v3;
        }

        /// <summary>
        /// The class' constructor, using 3 vertex positions
        /// and their respective owner rooms to form a triangle.
        /// </summary>
        public Triangle(Vector3 v1, Room r1, Vector3 v2, Room r2, Vector3 v3, Room r3)
        {
            // New Vertex objects are made, so they are never shared with another triangle even at
            // equal positions.
            this.v1 = new Vertex(v1, r1);
            this.v2 = new Vertex(v2, r2);
            this.v3 = new Vertex(v3, r3);
        }

        /// <summary>
        /// The class' constructor, using a half edge.
        /// </summary>
        public Triangle(HalfEdge halfEdge)
        {
            // v1, v2 and v3 stay null with this constructor.
            this.halfEdge = halfEdge;
        }

        /// <summary>
        /// Switches the first and second vertices
        /// around, to change the orientation.
        /// </summary>
        public void ChangeOrientation()
        {
            // Swapping two vertices reverses the winding, e.g. clockwise becomes
            // counter-clockwise. v3 and halfEdge are untouched.
            Vertex temp = v1;

            v1 = v2;
            v2 = temp;
        }
    }
}
