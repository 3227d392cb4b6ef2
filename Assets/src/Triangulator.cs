using System.Collections.Generic;
using UnityEngine;

/**
 * This class library calculates the triangles of a 2D polygon 
 * provided on the constructor as an array of Vector2 vertices
 * 
 * Usage:
 * Vector2[] poly = new Vector2[vertexs.Length];
 * for (int i = 0; i < vertexs.Length; i++)
 *     poly[i] = vertexs[i];
 * Triangulator trian = new Triangulator(poly);
 * int[] indices = trian.Triangulate(); // returns the array of index into the vertex array
 */
public class Triangulator {
    private List<Vector2> m_points = new List<Vector2>();

    /// <summary>
    /// The points are copied into a new list, so later edits to the array don't reach the
    /// triangulator.
    /// </summary>
    public Triangulator(Vector2[] points) {
        m_points = new List<Vector2>(points);
    }

    /// <summary>
    /// Ear clipping. For a simple polygon of n points it returns 3(n - 2) indices into the input
    /// array, so a square gives 2 triangles and 6 indices. Fewer than three points give an empty
    /// array.
    /// </summary>
    public int[] Triangulate() {
        List<int> indices = new List<int>();

        int n = m_points.Count;
        if(n < 3)
            return indices.ToArray();

        int[] V = new int[n];
        // Orders the working list counter-clockwise so that Snip's positive cross-product test
        // accepts convex corners. A zero area takes the reversed order.
        if(Area() > 0) {
            for(int v = 0; v < n; v++)
                V[v] = v;
        }
        else {
            for(int v = 0; v < n; v++)
                V[v] = (n - 1) - v;
        }

        int nv = n;

        /*  remove nv-2 Vertices, creating 1 triangle every time */
        int count = 2 * nv; /* error detection */

        int u = 0, w = 0;
        for(int m = 0, v = nv - 1; nv > 2;) {
            /* if we loop, it is probably a non-simple polygon */
            if((count--) <= 0) {
                // Returns the triangles found so far without the reversal applied at the end, so
                // their winding is the opposite of a complete result.
                return indices.ToArray();
                /* not an error; but if the polygon is simple (no intersections etc)
                then this shouldn't happen */
            }

            /* three consecutive vertices form an "ear" if they form a triangle */
            u = v;
            // v carries over from the previous pass, so the search resumes near the last ear. Its
            // start value nv - 1 makes the first candidate the corner at position 0, between the
            // last point and the second.
            if(nv <= u) u = 0;
            v = u + 1;
            if(nv <= v) v = 0;
            w = v + 1;
            if(nv <= w) w = 0;
            if(Snip(u, v, w, nv, V)) {
                int a, b, c, s, t;
                /* true names of the vertices */
                a = V[u];
                b = V[v];
                c = V[w];
                /* output Triangle */
                indices.Add(a);
                indices.Add(b);
                indices.Add(c);
                m++;

                /* remove v from the remaining polygon */
                for(s = v, t = v + 1; t < nv; s++, t++) {
                    V[s] = V[t];
                }
                nv--;

                /* resest error detection counter */
                count = 2 * nv;
            }
        }

        // Reversing the whole list turns each counter-clockwise triangle a,b,c into c,b,a, the
        // clockwise order Unity treats as front-facing.
        indices.Reverse();

        return indices.ToArray();
    }

    /// <summary>
    /// Shoelace formula, positive for counter-clockwise points with y pointing up. The square
    /// (0,0),(1,0),(1,1),(0,1) gives 1.
    /// </summary>
    private float Area() {
        int n = m_points.Count;
        float A = 0.0f;
        int j = n - 1;
        for(int i = 0; i < n; i++) {
            Vector2 pval = m_points[j];
            Vector2 qval = m_points[i];
            A += pval.x * qval.y - qval.x * pval.y;
            j = i;
        }
        return (A * 0.5f);
    }

    /**
     * Checks if a vertex Inside a triangle
     */
    private bool Snip(int u, int v, int w, int n, int[] V) {
        // Accepts u, v, w as an ear when the corner at v is convex and no other remaining vertex
        // lies inside the triangle.
        int p;
        Vector2 A = m_points[V[u]];
        Vector2 B = m_points[V[v]];
        Vector2 C = m_points[V[w]];
        // Rejects reflex and collinear corners. Mathf.Epsilon is the smallest positive float, so
        // nearly flat corners with a positive cross product still pass.
        if(Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
        for(p = 0; p < n; p++) {
            if(p == u || p == v || p == w)
                continue;

            Vector2 P = m_points[V[p]];
            if(InsideTriangle(A, B, C, P))
                return false;
        }
        return true;
    }

    private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P) {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x;
        ay = C.y - B.y;
        bx = A.x - C.x;
        by = A.y - C.y;
        cx = B.x - A.x;
        cy = B.y - A.y;
        apx = P.x - A.x;
        apy = P.y - A.y;
        bpx = P.x - B.x;
        bpy = P.y - B.y;
        cpx = P.x - C.x;
        cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // Expects A, B, C in counter-clockwise order. Points on an edge or corner count as inside,
        // so a duplicated vertex blocks any ear it touches.
        return ((aCROSSbp >= 0f) && (bCROSScp >= 0f) && (cCROSSap >= 0f));
    }
}
