/*
 * Checks Extruder.Extrude on point lists. The working counts of 3, 4, 5 and 8 points must each
 * give a closed mesh with two vertices per point. The winding of an off-centre outline is checked,
 * and a count of 6 must give null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ExtruderTests
{
    /// <summary>
    /// The points lie evenly on a circle of radius 50, starting at (50, 0) and going
    /// counter-clockwise.
    /// </summary>
    static List<Vector2> Outline(int count)
    {
        return Enumerable.Range(0, count).Select(i => new Vector2(50 * (float)System.Math.Cos(i * 2 * System.Math.PI / count), 50 * (float)System.Math.Sin(i * 2 * System.Math.PI / count))).ToList();
    }

    [Theory]
    [InlineData(3)]
    [InlineData(4)]
    [InlineData(5)]
    [InlineData(8)]
    public void OutlinesGiveClosedMeshes(int count)
    {
        Mesh mesh = new Extruder().Extrude(Outline(count), 10, 20);
        // Each outline point gives two vertices, so 8 points give 16.
        Assert.Equal(2 * count, mesh.vertices.Length);
        // Closed: every edge is shared by exactly two triangles.
        Dictionary<(int, int), int> edges = new Dictionary<(int, int), int>();
        // Each triangle adds its three edges, with the smaller index first, so an edge used in
        // either direction counts as the same edge.
        for (int t = 0; t < mesh.triangles.Length; t += 3)
            for (int k = 0; k < 3; k++)
            {
                int a = mesh.triangles[t + k], b = mesh.triangles[t + (k + 1) % 3];
                (int, int) edge = (System.Math.Min(a, b), System.Math.Max(a, b));
                edges[edge] = edges.TryGetValue(edge, out int n) ? n + 1 : 1;
            }
        Assert.All(edges.Values, n => Assert.Equal(2, n));
        // The first point (50, 0) with 10 added to x and 20 to y must appear as (60, 20, 0).
        Assert.Contains(mesh.vertices, v => v == new Vector3(60, 20, 0));
    }

    [Fact]
    public void AnOutlineAcrossXZeroOffItsCentreTurnsOneWay()
    {
        // This outline runs from x = -10 to x = 100, so its centre is well away from x = 0, and
        // the points are listed out of order around the shape.
        List<Vector2> outline = new List<Vector2> { new Vector2(-10, 50), new Vector2(100, 0), new Vector2(100, 50), new Vector2(-10, 0) };
        Vector3[] v = new Extruder().Extrude(outline, 0, 0).vertices;
        for (int i = 0; i < 4; i++)
        {
            Vector3 a = v[i], b = v[(i + 1) % 4], c = v[(i + 2) % 4];
            // A negative z of the cross product of two successive edges means that every corner
            // turns clockwise.
            Assert.True((b.x - a.x) * (c.y - b.y) - (b.y - a.y) * (c.x - b.x) < 0);
        }
    }

    [Fact]
    public void AnotherCountGivesNull()
    {
        Assert.Null(new Extruder().Extrude(Outline(6), 0, 0));
    }
}
