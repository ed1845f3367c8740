using UnityEngine;

namespace Delaunay
{
    //defined as half edge, because it represents
    //an edge within a triangle,there can be more 
    //than 1 edge between same vertices
    public class HalfEdge
    {
        /// <summary>
        /// The vertex at the end of the edge.
        /// </summary>
        public Vertex v;

        /// <summary>
        /// The triangle that contains this edge.
        /// </summary>
        public Triangle t;

        /// <summary>
        /// The next edge connected to this one.
        /// </summary>
        public HalfEdge nextEdge;

        /// <summary>
        /// The previous edge connected to this one.
        /// </summary>
        public HalfEdge prevEdge;

        /// <summary>
        /// The opposite edge, its a edge on a neighbouring triangle
        /// that has the same ends as this edge.
        /// </summary>
        public HalfEdge oppositeEdge;

        /// <summary>
        /// The half edge's constructor.
        /// </summary>
        public HalfEdge(Vertex v)
        {
            // Only the end vertex is set. t, nextEdge, prevEdge and oppositeEdge stay null until
            // the caller links them, so code walking the edges must expect null.
            this.v = v;
        }
    }
}
