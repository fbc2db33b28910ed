/*
 * Turns a path's node list into a smooth centre line and a ribbon mesh that traces it. createCurve
 * joins Hermite segments between node midpoints and samples them about 0.01 units apart.
 * createTrailMesh then builds the strip: it sets numberPoints, allocates the outline array, gets
 * tangents from createInnerOuterPoints, and adds colours, UVs and triangles. animateOuterPoints
 * reuses those tangents to move only the vertices each frame, so it must come after
 * createTrailMesh, and createCurve must come before both.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

public class PathClass
{
    // paths arrays
    public Vector3[] nodeList3;     // master list of nodes for this path
    public LetterSet letterSet;

    public Vector3[] curvePointsCentre3;    // calculated points from master nodeList
    /// <summary>
    /// The first numberPoints entries lie on one side of the centre line and the next numberPoints
    /// on the other, matching the mesh's two vertex rows.
    /// </summary>
    public Vector3[] curvePointsOuter3;     // curve calc points adjusted for line width  	

    public Vector3[] tangents = null;    // tangents for each node to be used in calculating width
    public float pathLength = 0.0f; // stores length of path

    public Mesh trailMesh = new Mesh();  // mesh object to be used for player trail
    /// <summary>
    /// Set to curvePointsCentre3.Length by createTrailMesh and used as the row length by both
    /// outline methods.
    /// </summary>
    int numberPoints;
    int animateIndex;

    public PathClass()
    {
    }

    public PathClass(Vector3[] nodeList, LetterSet letterSet)
    {
        nodeList3 = nodeList;
        this.letterSet = letterSet;
    }

    public Vector3 getNormalizedCoord(float position)
    {   // give a 0-1 value find position along path
        // Maps a 0-1 position onto point indices and interpolates linearly. With 101 points, 0.5
        // gives pathPos 50.5, which lands halfway between points 50 and 51. Positions below
        // 1/Length clamp to the first point.
        float pathPos = position * curvePointsCentre3.Length;
        int i = (int)Mathf.Floor(pathPos);
        float fract = pathPos - i;

        if (i >= curvePointsCentre3.Length)
        { i = curvePointsCentre3.Length - 1; fract = 1.0f; }
        if (i<=0) { i = 0; fract = 0.0f; }


        Vector3 p1 = curvePointsCentre3[i];
        // At the last index p2 equals p1, so the last point is returned unchanged.
        if (i < curvePointsCentre3.Length - 1) { i++; }
        Vector3 p2 = curvePointsCentre3[i];

        return p1 + (p2 - p1) * fract;
    }

    public void animateOuterPoints(float lineWidth, float time, float warp, float warpSpeed)
    {
        time *= warpSpeed;
        Vector3 tangent;
        float newWidth;

        // The wave phase advances 40/numberPoints per point, so the whole path always spans about
        // 40 radians whatever its length.
        float d = 40.0f / numberPoints;    // division of line for post processing wave effect
        warp *= 2.0f;
        lineWidth *= 0.85f;
        for (int i = 0; i < numberPoints; i++)
        {   // cycle nodes finding tangent
            tangent = tangents[i];      // vector from curve point to edge of path
            float t = time + i * d;
            // With sin squared, the width runs from 0.85 times lineWidth up to that plus twice the
            // original warp. It never drops below the narrowed base.
            newWidth = lineWidth + Mathf.Pow(Mathf.Sin(t), 2.0f) * warp;

            curvePointsOuter3[i] = curvePointsCentre3[i] + tangent * newWidth;
            curvePointsOuter3[i + numberPoints] = curvePointsCentre3[i] - tangent * newWidth;
        }
        // Only vertex positions change; the triangles, UVs and colours set by createTrailMesh stay
        // in place.
        trailMesh.vertices = curvePointsOuter3;
    }
    public void createInnerOuterPoints(float lineWidth, float time, float warp, float warpSpeed)
    {   // this calculates the inner and outer bound of the trail
        // normally set to straight, but can be used for wave effect

        time *= warpSpeed;
        tangents = new Vector3[curvePointsCentre3.Length];
        Vector3 tangent;

        float newWidth;

        for (int i = 0; i < numberPoints; i++)
        {   // cycle nodes finding tangent
            // Uses central differences for inner points and one-sided differences at the two ends.
            // This needs at least two curve points, or the i+1 index overruns.
            if (i == 0) { tangent = curvePointsCentre3[i] - curvePointsCentre3[i + 1]; }                               // first node
            else if (i == numberPoints - 1) { tangent = curvePointsCentre3[i - 1] - curvePointsCentre3[i]; }           // last node
            else { tangent = (curvePointsCentre3[i - 1] - curvePointsCentre3[i + 1]) / 2.0f; }  // mid nodes
            // Rotates the direction 90 degrees in the XZ plane and drops y, giving the sideways
            // offset. If neighbouring points coincide, Unity's Normalize leaves a zero vector and
            // the two sides meet.
            tangent = new Vector3(tangent.z, 0, -tangent.x);
            tangent.Normalize();
            tangents[i] = tangent;      // vector from curve point to edge of path

            float d = 40.0f / numberPoints;    // division of line for post processing wave effect
            float t = time + i * d;
            // Oscillates between lineWidth minus warp and lineWidth plus warp. createTrailMesh
            // passes warp 0, which gives a constant lineWidth.
            newWidth = lineWidth + (Mathf.Sin(t) * Mathf.Sin(t) - 0.5f) * warp * 2.0f;

            curvePointsOuter3[i] = curvePointsCentre3[i] + tangent * newWidth;
            curvePointsOuter3[i + numberPoints] = curvePointsCentre3[i] - tangent * newWidth;
            // Reassigned on every pass; the assignment after the final pass carries the complete
            // outline.
            trailMesh.vertices = curvePointsOuter3;
        }
    }

    public void createTrailMesh(float lineWidth)
    {   // calculates the players trail

        // Must follow createCurve, which fills curvePointsCentre3.
        numberPoints = curvePointsCentre3.Length;
        curvePointsOuter3 = new Vector3[numberPoints * 2];

        createInnerOuterPoints(lineWidth, 0.0f, 0.0f, 0.0f);
        Color[] colors = new Color[numberPoints * 2];
        Vector2[] uvs = new Vector2[numberPoints * 2];
        int i = 0;
        float thresholdOne = -0.06f;
        float thresholdTwo = -0.03f;
        // Alpha ramps from 0 at y = -0.06 to 1 at y = -0.03. m is about 33.3 and n is 2, so y =
        // -0.045 gives 0.5, and values outside the range are clamped.
        float m = 1.0f / (thresholdTwo - thresholdOne);
        float n = -1.0f * (m * thresholdOne);

        for (i = 0; i < numberPoints; i++)
        {   // setup uvs
            float value;
            value = curvePointsCentre3[i].y;
            float alpha = value * m + n;
            if (alpha < 0.0f) { alpha = 0.0f; }
            if (alpha > 1.0f) { alpha = 1.0f; }

            // u runs along the path from 0 to (n-1)/n. v is 0 on the first vertex row and 1 on the
            // second.
            uvs[i] = new Vector2((float)i / (float)numberPoints, 0.0f);
            uvs[i + numberPoints] = new Vector2((float)i / (float)numberPoints, 1.0f);

            colors[i] = new Color(1.0f, 1.0f, 1.0f, alpha);
            colors[i + numberPoints] = new Color(1.0f, 1.0f, 1.0f, alpha);
        }
        List<int> triangles = new List<int>();

        // Two triangles join each pair of neighbouring points across both rows, so n points give
        // 6(n-1) indices.
        for (i = 0; i < numberPoints - 1; i++)
        {   // setup triangles
            triangles.Add(i);
            triangles.Add(i + 1);
            triangles.Add(i + numberPoints);

            triangles.Add(i + 1);
            triangles.Add(i + 1 + numberPoints);
            triangles.Add(i + numberPoints);
        }


        // Vertices are assigned before triangles, because Unity rejects triangle indices beyond
        // the current vertex count.
        trailMesh.vertices = curvePointsOuter3;
        trailMesh.triangles = triangles.ToArray();

        trailMesh.colors = colors;
        trailMesh.uv = uvs;

        trailMesh.RecalculateNormals();
    }
    

    public void createCurve()
    {
        // With two nodes the segment loop does not run and the curve is just the two end nodes. An
        // empty node list throws at nodeList3[0].
        int numberNodes = nodeList3.Length;
       
        // A fresh mesh replaces the old one, so createTrailMesh must run again afterwards.
        trailMesh = new Mesh();
        //create calculated nodes

        List<Vector3> centrePoints = new List<Vector3>();
        float inc = 0.01f;
        // The step back used when a sample lands more than inc from the previous point.
        float incInc = inc / 40.0f;
        Vector3 p0, p1, t0, t1;
        p0 = new Vector3();
        p1 = new Vector3();
        t0 = new Vector3();
        t1 = new Vector3();
        float pos = 0.0f;

        Vector3 temp = nodeList3[0];
        centrePoints.Add(temp);
        for (int i = 0; i < numberNodes - 2; i++)
        {
            // Each segment runs from the midpoint of nodes i and i+1 to the midpoint of i+1 and
            // i+2, with the two edges as tangents.
            p0 = (nodeList3[i] + nodeList3[i + 1]) / 2.0f;
            p1 = (nodeList3[i + 1] + nodeList3[i + 2]) / 2.0f;
            t0 = nodeList3[i + 1] - nodeList3[i];
            t1 = nodeList3[i + 2] - nodeList3[i + 1];
            float dist = Vector3.Distance(p0, p1);
            float dist0 = t0.magnitude;
            float dist1 = t1.magnitude;

            // The first segment starts at the first node and the last ends at the last node, with
            // tangent doubled at each end.
            if (i == 0) { p0 = nodeList3[i]; t0 *= 2.0f; }
            if (i == numberNodes - 3) { p1 = nodeList3[numberNodes - 1]; t1 *= 2.0f; }

            while (pos < 1.0)
            {

                // Steps forward by 1.5 times inc over the segment length, so it overshoots. For
                // example, dist 0.5 gives a step of 0.03, and the inner loop walks back until the
                // sample is within inc of the last point.
                pos += inc * 1.5f / dist;
                temp = HermiteClass.hermiteCurveFit(p0, p1, t0, t1, pos);
                Vector3 lastNode = centrePoints[centrePoints.Count - 1];
                while (Vector3.Distance(temp, lastNode) > inc)
                {
                    pos -= incInc;
                    temp = HermiteClass.hermiteCurveFit(p0, p1, t0, t1, pos);
                }
                if (pos <= 1.0f) {
                    centrePoints.Add(temp); }
                else {
                    // Keeps the overshoot past 1 as the starting pos of the next segment, so
                    // spacing carries across joins.
                    pos--; break; }
            }
        }
        
        centrePoints.Add(nodeList3[numberNodes - 1]);
        curvePointsCentre3 = centrePoints.ToArray();
        // Approximates the length as the point count times the spacing, so 251 points give 2.51.
        pathLength = centrePoints.Count * inc;

    }


}
