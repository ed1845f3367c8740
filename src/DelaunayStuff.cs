using System.Collections.Generic;
using UnityEngine;
using Delaunay;

/// <summary>
/// Delaunay triangulation of the room centres on the XZ plane: an incremental triangulation of the
/// points sorted by x, then edges flipped until no triangle's circumcircle holds the opposite
/// vertex of a neighbour. Every room ends up in at least one triangle; when the points can't form
/// a proper triangle (one or two rooms, all in a line, two at the same spot) flat triangles with a
/// repeated vertex join them, so the graph over the triangles' edges stays connected.
/// </summary>
public static class DelaunayStuff
{
    private const double EPSILON = 1e-6;
    private const int MAX_FLIP_PASSES = 10000;

    public static List<Triangle> TriangulateByFlippingEdges(List<Room> rooms)
    {
        List<Vertex> sorted = new List<Vertex>();
        foreach (Room room in rooms)
        {
            sorted.Add(new Vertex(room.transform.position, room));
        }
        sorted.Sort(CompareXZ);

        // Points at the same spot as the previous one are joined to it by a flat triangle.
        List<Vertex> points = new List<Vertex>();
        List<Triangle> flatTriangles = new List<Triangle>();
        foreach (Vertex v in sorted)
        {
            if (points.Count > 0 && IsSameSpot(points[points.Count - 1], v))
            {
                flatTriangles.Add(new Triangle(points[points.Count - 1], v, v));
            }
            else
            {
                points.Add(v);
            }
        }

        List<Triangle> triangles = TriangulatePoints(points);

        if (triangles == null)
        {
            // No three points span an area: chain them along the line.
            triangles = new List<Triangle>();
            if (points.Count == 1)
            {
                triangles.Add(new Triangle(points[0], points[0], points[0]));
            }
            for (int i = 0; i < points.Count - 1; i++)
            {
                triangles.Add(new Triangle(points[i], points[i + 1], points[i + 1]));
            }
        }
        else
        {
            FlipEdgesToDelaunay(triangles);
        }

        triangles.AddRange(flatTriangles);
        return triangles;
    }

    #region incremental triangulation
    /// <summary>
    /// Points are sorted by x then z and distinct, so each new one lies outside the hull of the
    /// previous ones and is joined to every hull edge it sees. Null if all points are in a line.
    /// </summary>
    static List<Triangle> TriangulatePoints(List<Vertex> points)
    {
        // The first point off the line through points 0 and 1.
        int first = -1;
        for (int i = 2; i < points.Count; i++)
        {
            if (System.Math.Abs(Orientation(points[0], points[1], points[i])) > EPSILON)
            {
                first = i;
                break;
            }
        }
        if (first < 0) return null;

        List<int[]> tris = new List<int[]>();

        // The points before it are in a line, sorted along it: fan them to the first one off it.
        for (int i = 0; i < first - 1; i++)
        {
            tris.Add(new int[] { i, i + 1, first });
        }

        for (int p = first + 1; p < points.Count; p++)
        {
            List<int[]> added = new List<int[]>();
            foreach (int[] edge in HullEdges(tris))
            {
                double inner = Orientation(points[edge[0]], points[edge[1]], points[edge[2]]);
                double outer = Orientation(points[edge[0]], points[edge[1]], points[p]);

                bool isVisible = System.Math.Abs(outer) > EPSILON && (inner > 0) != (outer > 0);
                if (isVisible)
                {
                    added.Add(new int[] { edge[0], edge[1], p });
                }
            }
            tris.AddRange(added);
        }

        List<Triangle> triangles = new List<Triangle>();
        foreach (int[] t in tris)
        {
            triangles.Add(new Triangle(points[t[0]], points[t[1]], points[t[2]]));
        }

        return triangles;
    }

    /// <summary>
    /// Edges that belong to one triangle only, each as {end, end, third vertex of its triangle}.
    /// </summary>
    static List<int[]> HullEdges(List<int[]> tris)
    {
        Dictionary<long, int[]> single = new Dictionary<long, int[]>();
        HashSet<long> shared = new HashSet<long>();

        foreach (int[] t in tris)
        {
            for (int i = 0; i < 3; i++)
            {
                int a = t[i];
                int b = t[(i + 1) % 3];
                int c = t[(i + 2) % 3];
                long key = (long)Mathf.Min(a, b) * 100000 + Mathf.Max(a, b);

                if (single.ContainsKey(key))
                {
                    single.Remove(key);
                    shared.Add(key);
                }
                else if (!shared.Contains(key))
                {
                    single[key] = new int[] { a, b, c };
                }
            }
        }

        return new List<int[]>(single.Values);
    }
    #endregion

    #region edge flipping
    static void FlipEdgesToDelaunay(List<Triangle> triangles)
    {
        List<HalfEdge> halfEdges = TransformToHalfEdges(triangles);

        for (int pass = 0; pass < MAX_FLIP_PASSES; pass++)
        {
            bool flipped = false;

            foreach (HalfEdge edge in halfEdges)
            {
                if (edge.oppositeEdge == null) continue;

                if (ShouldFlip(edge))
                {
                    FlipEdge(edge);
                    flipped = true;
                }
            }

            if (!flipped) break;
        }

        foreach (Triangle t in triangles)
        {
            t.v1 = t.halfEdge.v;
            t.v2 = t.halfEdge.nextEdge.v;
            t.v3 = t.halfEdge.nextEdge.nextEdge.v;
        }
    }

    /// <summary>
    /// Each triangle becomes three half edges in counter-clockwise order; a half edge runs from the
    /// end of its previous edge to its own vertex, and its opposite runs the other way in the
    /// neighbouring triangle.
    /// </summary>
    static List<HalfEdge> TransformToHalfEdges(List<Triangle> triangles)
    {
        List<HalfEdge> halfEdges = new List<HalfEdge>();
        Dictionary<(Vertex, Vertex), HalfEdge> byEnds = new Dictionary<(Vertex, Vertex), HalfEdge>();

        foreach (Triangle t in triangles)
        {
            if (Orientation(t.v1, t.v2, t.v3) < 0)
            {
                t.ChangeOrientation();
            }

            HalfEdge he1 = new HalfEdge(t.v1);
            HalfEdge he2 = new HalfEdge(t.v2);
            HalfEdge he3 = new HalfEdge(t.v3);

            LinkTriangle(t, he1, he2, he3);

            halfEdges.Add(he1);
            halfEdges.Add(he2);
            halfEdges.Add(he3);

            byEnds[(t.v3, t.v1)] = he1;
            byEnds[(t.v1, t.v2)] = he2;
            byEnds[(t.v2, t.v3)] = he3;
        }

        foreach (HalfEdge edge in halfEdges)
        {
            HalfEdge opposite;
            if (byEnds.TryGetValue((edge.v, edge.prevEdge.v), out opposite))
            {
                edge.oppositeEdge = opposite;
            }
        }

        return halfEdges;
    }

    static void LinkTriangle(Triangle t, HalfEdge e1, HalfEdge e2, HalfEdge e3)
    {
        e1.nextEdge = e2;
        e2.nextEdge = e3;
        e3.nextEdge = e1;

        e1.prevEdge = e3;
        e2.prevEdge = e1;
        e3.prevEdge = e2;

        e1.t = t;
        e2.t = t;
        e3.t = t;

        t.halfEdge = e1;

        e1.v.triangle = t;
        e1.v.halfEdge = e2;
        e2.v.triangle = t;
        e2.v.halfEdge = e3;
        e3.v.triangle = t;
        e3.v.halfEdge = e1;
    }

    /// <summary>
    /// The edge runs C -> A in triangle A B C; the neighbour across it holds D. It is flipped when
    /// D lies inside the circle through A, B and C and the quad A B C D is convex.
    /// </summary>
    static bool ShouldFlip(HalfEdge edge)
    {
        Vertex a = edge.v;
        Vertex b = edge.nextEdge.v;
        Vertex c = edge.prevEdge.v;
        Vertex d = edge.oppositeEdge.nextEdge.v;

        if (!IsInsideCircle(a, b, c, d)) return false;

        // A and C on opposite sides of B D.
        return Orientation(b, d, a) * Orientation(b, d, c) < 0;
    }

    /// <summary>
    /// Turns the diagonal C A of quad A B C D into B D; both triangles stay counter-clockwise.
    /// </summary>
    static void FlipEdge(HalfEdge a)
    {
        HalfEdge b = a.nextEdge;     // A -> B
        HalfEdge c = a.prevEdge;     // B -> C
        HalfEdge d = a.oppositeEdge; // A -> C
        HalfEdge e = d.nextEdge;     // C -> D
        HalfEdge f = d.prevEdge;     // D -> A

        Triangle t1 = a.t;
        Triangle t2 = d.t;

        Vertex vB = b.v;
        Vertex vD = e.v;

        // B -> D, D -> A, A -> B
        a.v = vD;
        LinkTriangle(t1, a, f, b);

        // D -> B, B -> C, C -> D
        d.v = vB;
        LinkTriangle(t2, d, c, e);
    }
    #endregion

    #region geometry on XZ
    static int CompareXZ(Vertex v1, Vertex v2)
    {
        int byX = v1.position.x.CompareTo(v2.position.x);
        if (byX != 0) return byX;

        return v1.position.z.CompareTo(v2.position.z);
    }

    static bool IsSameSpot(Vertex v1, Vertex v2)
    {
        return Mathf.Abs(v1.position.x - v2.position.x) < 0.001f
            && Mathf.Abs(v1.position.z - v2.position.z) < 0.001f;
    }

    /// <summary>
    /// Positive when a, b, c turn counter-clockwise seen from above (x right, z up).
    /// </summary>
    static double Orientation(Vertex a, Vertex b, Vertex c)
    {
        double abx = (double)b.position.x - a.position.x;
        double abz = (double)b.position.z - a.position.z;
        double acx = (double)c.position.x - a.position.x;
        double acz = (double)c.position.z - a.position.z;

        return abx * acz - abz * acx;
    }

    /// <summary>
    /// Whether d is strictly inside the circle through the counter-clockwise triangle a, b, c.
    /// </summary>
    static bool IsInsideCircle(Vertex a, Vertex b, Vertex c, Vertex d)
    {
        double ax = (double)a.position.x - d.position.x;
        double az = (double)a.position.z - d.position.z;
        double bx = (double)b.position.x - d.position.x;
        double bz = (double)b.position.z - d.position.z;
        double cx = (double)c.position.x - d.position.x;
        double cz = (double)c.position.z - d.position.z;

        double det = (ax * ax + az * az) * (bx * cz - cx * bz)
                   - (bx * bx + bz * bz) * (ax * cz - cx * az)
                   + (cx * cx + cz * cz) * (ax * bz - bx * az);

        return det > EPSILON;
    }
    #endregion
}
