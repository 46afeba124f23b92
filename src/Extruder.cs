/*
 * Turns a list of 2D outline points into a closed prism mesh. Extrude shifts the points by integer
 * offsets onto the z = 0 plane. It sends exactly eight points straight to ExtrudeNetShape, and
 * otherwise orders them clockwise around their centroid before choosing the triangle, quad or
 * pentagon builder by count. Each builder appends a copy of the points at a fixed larger z to the
 * same list, so vertex i and vertex i + n form one side edge. Fixed index tables then stitch the
 * front, back and side triangles.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class Extruder : MonoBehaviour {

	public Mesh ExtrudeQuad(List<Vector3> vects){
		Mesh msh = new Mesh();

		List<Vector3> bottomFace = new List<Vector3>();
		vects.ForEach(v => bottomFace.Add(new Vector3(v.x, v.y, 1f)));
		
		// The caller's list is extended in place. For n input points, indices 0..n-1 are the z = 0
		// face and n..2n-1 are the z = 1 copy, and the tables below assume n = 4.
		vects.AddRange(bottomFace);

		//topface 
		int [] indicesFrontFace = {  1,2,3,   3,0,1 };
		// This lists the front face's pattern in reverse order on the copy, so the back triangles
		// wind the other way and their normals point away from the front face.
		int [] indicesBackFace = {  7,6,5,   5,4,7 };

		//sideFaces 
		int [] indicesS1 = {  1,0,5,   5,0,4 };
		// Each side table joins one edge of the z = 0 face to the matching edge of the copy with
		// two triangles; S1 covers edge 0-1 and its copy 4-5.
		int [] indicesS2 = {  5,2,1,  6,2,5 };
		int [] indicesS3 = {  6,3,2,  7,3,6 };
		int [] indicesS4 = {  7,0,3,  4,0,7 };

		
		List<int> indices = new List<int>();
		indices.AddRange(indicesFrontFace);
		indices.AddRange(indicesBackFace);
		indices.AddRange(indicesS1);
		indices.AddRange(indicesS2);
		indices.AddRange(indicesS3);
		indices.AddRange(indicesS4);
		
		msh.vertices = vects.ToArray();
		// Triangles are set after vertices because every index here, up to 7, must already exist
		// in the vertex array.
		msh.triangles = indices.ToArray();
		
		msh.RecalculateBounds();
		// Normals follow triangle winding, and corners are shared between faces, so each vertex
		// gets one normal averaged over its adjacent faces.
		msh.RecalculateNormals();
		return msh;
	}

	public Mesh ExtrudeTriangle(List<Vector3> vects) {
		Mesh msh = new Mesh();

		List<Vector3> bottomFace = new List<Vector3>();
		// Unlike the other builders, this copy sits at z = 10, so the prism comes out ten units
		// deep instead of one.
		vects.ForEach(v => bottomFace.Add(new Vector3(v.x, v.y, 10f)));

		vects.AddRange(bottomFace);

		//topface 
		int [] indicesFrontFace = { 0,1,2 };
		int [] indicesBackFace = {  5,4,3 };


		//sideFaces 
		int [] indicesS1 = {  2,1,4,   4,5,2 };
		int [] indicesS2 = {  5,3,2,   3,0,2 };
		int [] indicesS3 = {  3,4,0,   4,1,0 };
		
		
		// The total is 3 + 3 + 3 × 6 = 24 indices, which is eight triangles over six vertices.
		List<int> indices = new List<int>();
		indices.AddRange(indicesFrontFace);
		indices.AddRange(indicesBackFace);
		indices.AddRange(indicesS1);
		indices.AddRange(indicesS2);
		indices.AddRange(indicesS3);
		
		msh.vertices = vects.ToArray();
		msh.triangles = indices.ToArray();
		
		msh.RecalculateBounds();
		msh.RecalculateNormals();
		return msh;
	}

	public Mesh ExtrudePentagon(List<Vector3> vects){
		Mesh msh = new Mesh();

		List<Vector3> bottomFace = new List<Vector3>();
		vects.ForEach(v => bottomFace.Add(new Vector3(v.x, v.y, 1f)));

		vects.AddRange(bottomFace);

		//topface 
		int [] iFront = {  0,1,2,   2,3,4,    0,2,4 };
		// The front pentagon is fanned into (0,1,2), (2,3,4) and (0,2,4); this table does the same
		// on the copy 5..9 with reversed winding.
		int [] iBack = {  7,6,5,     9,8,7,    9,7,5 };
		
		
		//sideFaces 
		int [] i1 = {  5,0,4,   9,5,4 };
		int [] i2 = {  4,3,8,   8,9,4 };
		int [] i3 = {  3,2,7,   7,8,3 };
		int [] i4 = {  2,1,6,   6,7,2 };
		int [] i5 = {  1,0,5,   5,6,1 };

		
		List<int> indices = new List<int>();
		indices.AddRange(iFront);
		indices.AddRange(iBack);
		indices.AddRange(i1);
		indices.AddRange(i2);
		indices.AddRange(i3);
		indices.AddRange(i4);
		indices.AddRange(i5);
		
		msh.vertices = vects.ToArray();
		msh.triangles = indices.ToArray();
		
		msh.RecalculateBounds();
		msh.RecalculateNormals();
		return msh;
	}

	public Mesh ExtrudeNetShape(List<Vector3> vects){
		// This builder expects eight points in exactly the order its tables assume, giving 16
		// vertices and 84 indices, or 28 triangles.
		Mesh msh = new Mesh();


		List<Vector3> bottomFace = new List<Vector3>();
		vects.ForEach(v => bottomFace.Add(new Vector3(v.x, v.y, 1f)));

		vects.AddRange(bottomFace);

		//topface 
		int [] iFront = {  3,2,1,   1,4,3 };
		int [] iBack = {   7,6,5,   5,0,7 };
		
		
		//frontFaceEdges 
		int [] i0 = {   4,1,0,   0,5,4 };
		int [] i1 = {   9,10,11, 11,12,9 };
		int [] i2 = {   13,14,15, 15,8,13 };
		int [] i3 = {   8,9,12,   12,13,8 };
		int [] i4 = {   8,0,1,    1,9,8 };
		int [] i5 = {   15,7,0,    0,8,15 };
		int [] i6 = {   14,6,7,    7,15,14 };
		int [] i7 = {   13,5,6,    6,14,13 };
		
		//backFaceEdges
		int [] i0b = {  12,4,5,   5,13,12 };
		int [] i1b = {  11,3,4,  4,12,11 };
		int [] i2b = {  10,2,3,  3,11,10 };
		int [] i3b = {  9,1,2,   2,10,9 };

		
		List<int> indices = new List<int>();
		indices.AddRange(iFront);
		indices.AddRange(iBack);

		indices.AddRange(i0);
		indices.AddRange(i1);
		indices.AddRange(i2);
		indices.AddRange(i3);
		indices.AddRange(i4);
		indices.AddRange(i5);
		indices.AddRange(i6);
		indices.AddRange(i7);

		indices.AddRange(i0b);
		indices.AddRange(i1b);
		indices.AddRange(i2b);
		indices.AddRange(i3b);

		
		msh.vertices = vects.ToArray();
		msh.triangles = indices.ToArray();
		
		msh.RecalculateBounds();
		msh.RecalculateNormals();
		return msh;
	}

	
	public Mesh Extrude(List<Vector2> vect2d, int xOffset, int yOffset){
		// For example, (0,0), (1,0), (1,1), (0,1) with offsets 2 and 3 become (2,3,0), (3,3,0),
		// (3,4,0), (2,4,0). That is four points, so they are sorted and ExtrudeQuad builds 8
		// vertices and 12 triangles.
		List<Vector3> vect3d = new List<Vector3>();
		vect2d.ForEach(v2d => vect3d.Add(new Vector3(v2d.x + xOffset,
		                                             v2d.y + yOffset, 0f)));

		// Eight points skip SortClockwise, so the net shape relies on the order the caller
		// supplies.
		if (vect3d.Count == 8){
			return ExtrudeNetShape(vect3d);
		}

		vect3d = SortClockwise(vect3d);
		
		if (vect3d.Count == 4){
			return ExtrudeQuad(vect3d);
		}else if (vect3d.Count == 3){
			return ExtrudeTriangle(vect3d);
		}else if (vect3d.Count == 5){
			return ExtrudePentagon(vect3d);
		}
		
		// Counts other than 3, 4, 5 or 8 log an error and return null, so callers must handle a
		// null mesh.
		Debug.LogError("Unhandled vertex count.");
		return null;
	}

	public Vector3 RandomVector3(float max){
		// x and y are drawn between 0 and max, and z stays 0, which is the same plane Extrude
		// builds on.
		return new Vector3(Random.Range(0f, max), Random.Range(0f, max), 0f);
	}


	/// Sort points such that they make a clock wise polygon
	/// 
	/// NOTE: this implementation depends on having a convex polygon (will not work for shapes like stars).
	private List<Vector3> SortClockwise(List<Vector3> points){
		// The centroid is the reference for every angle comparison; an empty list makes Aggregate
		// throw.
		Vector3 avgVect = points.Aggregate((runningSum, nextVect) => runningSum + nextVect) / points.Count;

		bool mustSort = true;
		// This is a bubble sort: passes over adjacent pairs swap any pair that ClockWise rejects,
		// and they repeat until one full pass makes no swap.
		while(mustSort) {
			mustSort = false;
			for(int i = 1; i < points.Count; i++) {
				if (!ClockWise(avgVect, points[i-1], points[i])){
					points = Swap(points[i-1], points[i], points);
					mustSort = true;
				}
			}
		}
		return points;
	}

	//http://stackoverflow.com/questions/6989100/sort-points-in-clockwise-order
	private bool ClockWise (Vector3 avg, Vector3 a, Vector3 b)
	{
		// Points on or right of the centroid sort before points left of it.
		if (a.x - avg.x >= 0 && b.x - avg.x < 0)
			return true;
		if (a.x - avg.x < 0 && b.x - avg.x >= 0)
			return false;
		if (a.x - avg.x == 0 && b.x - avg.x == 0)
			return a.y < b.y;

		// det is the z part of the cross product of a and b taken from the centroid, and a
		// negative value puts a first. With the centroid at (0,0), a = (1,1) and b = (1,-1) give
		// 1·(-1) − 1·1 = −2, so a stays before b.
		float det = (a.x - avg.x) * (b.y - avg.y) - (b.x - avg.x) * (a.y - avg.y) ;
		if (det < 0)
			return true;
		if (det > 0)
			return false;
		
		// points a and b are on the same line from the center
		// check which point is closer to the center
		float d1 = (a.x - avg.x) * (a.x - avg.x) + (a.y - avg.y) * (a.y - avg.y);
		float d2 = (b.x - avg.x) * (b.x - avg.x) + (b.y - avg.y) * (b.y - avg.y);
		// Along the same ray from the centroid, the farther point sorts first.
		return d1 > d2;
	} 

	private List<Vector3> Swap(Vector3 a, Vector3 b, List<Vector3> points) {
		// Find indexes
		var aIndex = points.FindIndex(x => x == a);
		var bIndex = points.FindIndex(x => x == b);

		// Assign
		points[aIndex] = b;
		points[bIndex] = a;

		return points;
	}
}
